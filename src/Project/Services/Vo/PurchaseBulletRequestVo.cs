/*
 * Serializable request body with a single BulletId string, set by the constructor.
 */
using System;
using Assets.Scripts.Project.Config;
using Assets.Scripts.Project.Model;
using Assets.Scripts.Project.Services.Enum;
using Newtonsoft.Json;

namespace Assets.Scripts.Project.Services.Vo
{
	[Serializable]
	public class PurchaseBulletRequestVo
	{
		//***** FIELDS ***** //
		public string BulletId;
		
		//***** PUBLIC METHODS ***** //
		public PurchaseBulletRequestVo(string id)
		{
			BulletId = id;
		}
	}
}
