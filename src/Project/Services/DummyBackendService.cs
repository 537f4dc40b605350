/*
 * No-op IBackendService: requests and logout do nothing and never call back, and GetData returns a
 * new default T.
 */
using Assets.Scripts.Project.Enums;
using UnityEngine;

namespace Assets.Scripts.Project.Services
{
	public class DummyBackendService : IBackendService
	{
		public DummyBackendService ()
		{
		}

		public void Request(Vo.RequestVo request)
		{
		}

		public void Login(Vo.RequestVo request)
		{
		}

		public T GetData<T>(string command) where T : new ()
		{
			return new T ();
		}

		public void Logout()
		{
		}
	}
}
