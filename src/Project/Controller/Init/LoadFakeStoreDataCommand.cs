/*
 * Fills the purchase model with five fixed coin products, but only when the purchase service has
 * not initialised. Each fixed product must also appear in the data map loaded from the purchase
 * data, which supplies its type, reward and thumbnail. The id, title, price string and price come
 * from the fixed definition and metadata instead. The same flow as LoadStoreDataCommand is used,
 * with FakeProduct standing in for the service's product list.
 */
using Assets.Scripts.Project.Enums;
using Assets.Scripts.Project.Model.Purchase;
using Assets.Scripts.Service.Purchase;
using strange.extensions.command.impl;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Assets.Scripts.Project.Controller.Init
{
	/// <summary>
	/// Holds the two parts that LoadStoreDataCommand reads from a store product: its definition,
	/// which carries the id, and its metadata, which carries the title and prices.
	/// </summary>
	public class FakeProduct
	{
		public ProductDefinition definition;
		public ProductMetadata metadata;
	}

	public class LoadFakeStoreDataCommand : EventCommand
	{
		[Inject]
		public IPurchaseModel purchaseModel { get; set; }

		[Inject]
		public IPurchaseService purchaseService { get; set; }

		public override void Execute()
		{
			// A failed purchase also sends PurchaseEvent.Failed; a store that initialised keeps its
			// own products.
			if (purchaseService.IsInitialized())
			{
				return;
			}

			purchaseModel.Load();

			var list = new List<FakeProduct>()
			{
				new FakeProduct()
				{
					definition = new ProductDefinition("pcoin1", ProductType.Consumable),
					metadata = new ProductMetadata("3.49 YTL", "Pocketful of Coin", "Get 20000 coin for your team", "YTL", (decimal)3.49f)
				},
				new FakeProduct()
				{
					definition = new ProductDefinition("pcoin2", ProductType.Consumable),
					metadata = new ProductMetadata("6.99 YTL", "Bag of Coin", "Get 500000 coin for your team", "YTL", (decimal)6.99f)
				},
				new FakeProduct()
				{
					definition = new ProductDefinition("pcoin3", ProductType.Consumable),
					metadata = new ProductMetadata("9.99 YTL", "Pile of Coin", "Get 1000000 coin for your team", "YTL", (decimal)9.99f)
				},
				new FakeProduct()
				{
					definition = new ProductDefinition("pcoin4", ProductType.Consumable),
					metadata = new ProductMetadata("17.99 YTL", "Sack of Coin", "Get 2000000 coin for your team", "YTL", (decimal)17.99f)
				},
				new FakeProduct()
				{
					definition = new ProductDefinition("pcoin5", ProductType.Consumable),
					metadata = new ProductMetadata("79.99 YTL", "Chest of Coin", "Get 10000000 coin for your team", "YTL", (decimal)79.99f)
				}
			};

			foreach (var fProduct in list)
			{
				// One id missing from the data map logs an error and returns. Any fixed products
				// after it, and all ad and bullet entries, are then not added.
				if (purchaseModel.GetByIdFromDataMap(fProduct.definition.id) == null)
				{
					Debug.LogError("You also have to add all product to PurchaseData file in resources");
					return;
				}

				var pData = purchaseModel.GetByIdFromDataMap(fProduct.definition.id);

				// The store id serves as both Id and MetaKey, and only Type, Reward and Thumbnail
				// come from the purchase data entry.
				var purchaseVo = new PurchaseVo()
				{
					Id = fProduct.definition.id,
					MetaKey = fProduct.definition.id,
					Type = purchaseModel.GetByIdFromDataMap(fProduct.definition.id).Type,
					Name = fProduct.metadata.localizedTitle,
					LocalizedCurrency = fProduct.metadata.localizedPriceString,
					Price = (float)fProduct.metadata.localizedPrice,
					Reward = pData.Reward,
					Thumbnail = pData.Thumbnail
				};

				purchaseModel.Add(purchaseVo);
			}

			// Ad-type entries and bullet packs have no store product, so they are rebuilt from the
			// purchase data, using MetaKey as the Id.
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
