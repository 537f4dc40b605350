/*
 * Serializable purchase record with Store, TransactionID and Payload strings; with no constructor,
 * all three start null.
 */
using System;

namespace Assets.Scripts.Project.Services.Vo
{
    [Serializable]
    public class PurchaseRequestUnityVo
    {
        //***** PUBLIC FIELDS ***** //
        public string Store;
        public string TransactionID;
        public string Payload;
    }
}
