/*
 * Holds one achievement's data: its identity, text, points, visibility, image, linked daily
 * reward, percentage and date.
 */
using System;
using Assets.Scripts.Service.DailyReward;
using UnityEngine;

namespace Assets.Scripts.Service.Achievements
{
	public class AcvievementVo
	{
		public string Id;
		public string Description;
		public string Title;
		public int Points;
		public bool IsHidden;
	    public Texture2D Image;
		public DailyRewardVo DailyReward;
        public double Percentage;
        public DateTime Date;

	}
}
