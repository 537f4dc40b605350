/*
 * Each analytics call becomes a single Debug.Log line and does nothing else: the Tag prefix, then
 * the call's name, then its arguments in a fixed layout. A subclass changes only the prefix, as
 * FirebaseTrackingService does by overriding Tag, and keeps every method as it is.
 */
using UnityEngine;

namespace Assets.Scripts.Service.Tracking.Imp
{
    /// <summary>
    /// Unity Analytics. Each call is written to the log as the report sent to Unity.
    /// </summary>
    public class UnityTrackingService : ITrackingService
    {
        /// <summary>
        /// Tag is read on every call rather than stored, so an override takes effect in all the
        /// methods without touching them.
        /// </summary>
        protected virtual string Tag
        {
            get { return "[Unity Analytics] "; }
        }

        public void Earn(string source, string currency, float price)
        {
            Debug.Log(Tag + "Earn source:" + source + " currency:" + currency + " amount:" + price);
        }

        public void Purchase(string item, string currency, float price)
        {
            Debug.Log(Tag + "Purchase item:" + item + " currency:" + currency + " price:" + price);
        }

        public void Transaction(string product, string currency, float price, string receipt, string signature)
        {
            // The receipt and signature are written out in full, after the price.
            Debug.Log(Tag + "Transaction product:" + product + " currency:" + currency + " price:" + price +
                      " receipt:" + receipt + " signature:" + signature);
        }

        public void Screen(string name)
        {
            Debug.Log(Tag + "Screen " + name);
        }

        public void Event(string category, string action, string label, int value)
        {
            // Category, action and label are joined with slashes, so "Menu", "Open", "Play" and 3
            // log as "[Unity Analytics] Event Menu/Open/Play value:3".
            Debug.Log(Tag + "Event " + category + "/" + action + "/" + label + " value:" + value);
        }

        public void Event(string category, string action, string label)
        {
            Debug.Log(Tag + "Event " + category + "/" + action + "/" + label);
        }

        public void Event(string category, string action)
        {
            Debug.Log(Tag + "Event " + category + "/" + action);
        }

        public void Error(string name)
        {
            Debug.Log(Tag + "Error " + name);
        }

        public void Event(string category, string action, string label, string value)
        {
            Debug.Log(Tag + "Event " + category + "/" + action + "/" + label + " value:" + value);
        }
    }
}
