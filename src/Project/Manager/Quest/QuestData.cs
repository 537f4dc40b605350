/*
 * Holds the quest's value object alongside its scene objects, and is passed to every processor
 * through Init.
 */
using Assets.Scripts.Project.Model.Mission;

namespace Assets.Scripts.Project.Manager.Quest
{
	public class QuestData
	{
		public QuestData(QuestVo vo, QuestObjects objetcs)
		{
			Vo = vo;
			Objetcs = objetcs;
		}

		public QuestVo Vo { get; set; }
		public QuestObjects Objetcs { get; set; }
	}
}
