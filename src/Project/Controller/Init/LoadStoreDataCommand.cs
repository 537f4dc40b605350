/*
 * Builds the purchase model from the products that the purchase service lists. Each product must
 * have an entry in the loaded purchase data map, which supplies its type, reward and thumbnail.
 * The id, localized title, price string and price come from the store product itself. Afterwards,
 * every ad or bullet entry in the model's list is added again under its MetaKey.
 */
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Model.Purchase;
using Assets.Scripts.Service.Purchase;
using strange.extensions.command.impl;
using UnityEngine;

namespace Assets.Scripts.Project.Controller.Init
{
	public class LoadStoreDataCommand : EventCommand
	{
		[Inject]
		public IPurchaseModel purchaseModel { get; set; }

		[Inject]
		public IPurchaseService purchaseService { get; set; }

		public override void Execute()
		{
			purchaseModel.Load();

			foreach (var product in purchaseService.List)
			{
				// A product missing from the data map logs its id and returns. Later products and
				// the ad and bullet entries are then left out of the model.
				if (purchaseModel.GetByIdFromDataMap(product.definition.id) == null)
				{
					Debug.LogError("You also have to add all product to PurchaseData file in resources " + product.definition.id);
					return;
				}

				var pData = purchaseModel.GetByIdFromDataMap(product.definition.id);
				
				var purchaseVo = new PurchaseVo()
				{
					Id = product.definition.id,
					MetaKey = product.definition.id,
					Type = purchaseModel.GetByIdFromDataMap(product.definition.id).Type,
					Name = product.metadata.localizedTitle,
					LocalizedCurrency = product.metadata.localizedPriceString,
					Price = (float)product.metadata.localizedPrice,
					Reward = pData.Reward,
					Thumbnail = pData.Thumbnail
				};

				purchaseModel.Add(purchaseVo);
			}

			// Ad rewards and bullet packs are not sold in the store, so they are added from local data
			// with MetaKey as the Id.
			foreach (var pData in purchaseModel.List)
			{
				if (pData.Type == PurchaseType.Ad || pData.Type == PurchaseType.Bullet)
				{
					var purchaseVo = new PurchaseVo()
					{
						Id = pData.MetaKey,
						MetaKey = pData.MetaKey,
						Type = pData.Type,
						Name = pData.Name,
						Price = pData.Price,
						Reward = pData.Reward,
						Thumbnail = pData.Thumbnail
					};

					purchaseModel.Add(purchaseVo);
				}
			}
		}
	}
}
