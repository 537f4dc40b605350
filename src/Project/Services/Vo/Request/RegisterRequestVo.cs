/*
 * Register request body; the constructor stores its deviceId argument as ExternalId, alongside the
 * login type and a language code.
 */
using System;
using Assets.Scripts.Project.Services.Enum;

namespace Assets.Scripts.Project.Services.Vo.Request
{
	public class RegisterRequestVo
	{
		public LoginType Type;
		public string ExternalId;
		public string LanguageCode;

		public RegisterRequestVo (LoginType type, string deviceId, string languageCode)
		{
			Type = type;
			ExternalId = deviceId;
			LanguageCode = languageCode;
		}
	}
}
