/*
 * Serializable link request body: a LoginType plus an access token and an external id, all set by
 * the constructor.
 */
using System;
using Assets.Scripts.Project.Services.Enum;

namespace Assets.Scripts.Project.Services.Vo.Request
{
	[Serializable]
	public class LinkRequestVo
	{
		public LoginType LinkType;
		public string AccessToken;
		public string ExternalId;

		public LinkRequestVo (LoginType type, string token, string externalId)
		{
			LinkType = type;
			AccessToken = token;
			ExternalId = externalId;
		}

	}
}
