/*
 * Serializable reply to an item purchase: the ItemKey and an integer InventoryId.
 */
using System;
using Assets.Scripts.Project.Config;
using Assets.Scripts.Project.Model;
using Newtonsoft.Json;

namespace Assets.Scripts.Project.Services.Vo.Response
{
	[Serializable]
	public class BuyItemResponse
	{
		public string ItemKey;
		public int InventoryId;
    }
}
