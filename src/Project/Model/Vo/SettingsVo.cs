/*
 * Serializable user settings implementing ISettingsVo: music and effects levels, quality,
 * language, ad removal flag and user id, all held as plain auto-properties.
 */
using System;
using Assets.Scripts.Core.Model.Vo;
using Newtonsoft.Json;

namespace Assets.Scripts.Project.Model.Vo
{
	[Serializable]
	public class SettingsVo : ISettingsVo
	{
		public SettingsVo()
		{
		}

		public float Music { get; set; }

		public float Effects { get; set; }

		public short Quality { get; set; }

		public string Language { get; set; }

		public bool RemoveAds { get; set; }
		
		public int UserId { get; set; }
	}
}
