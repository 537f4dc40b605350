/*
 * Serializable login reply carrying a single Update flag.
 */
using System;

namespace Assets.Scripts.Project.Services.Vo.Response
{
	[Serializable]
	public class LoginResponseVo
	{
		//***** FIELDS ***** //
		public bool Update;
	}
}
