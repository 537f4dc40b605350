/*
 * Serializable login request body; the caller supplies type, external id and device id, and the
 * constructor fills Version and Platform itself.
 */
using System;
using Assets.Scripts.Project.Services.Enum;

namespace Assets.Scripts.Project.Services.Vo.Request
{
	[Serializable]
	public class LoginRequestVo
	{
		//***** PUBLIC PROPERTIES ***** //
		public LoginType Type { get; set; }
		public string ExternalId { get; set; }
		public string DeviceId { get; set; }
		public string Version { get; set; }
		public string Platform { get; set; }

		//***** PUBLIC METHODS ***** //
		public LoginRequestVo (LoginType type, string externalId, string deviceId)
		{
			Type = type;
			ExternalId = externalId;
			DeviceId = deviceId;
			Version = UnityEngine.Application.version;
			// Always ANDROID, whatever platform the build targets; Version above comes from the
			// running build's Application.version.
			Platform = "ANDROID";
		}
	}
}
