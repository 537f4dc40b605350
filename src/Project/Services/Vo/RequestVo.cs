/*
 * Carries one backend call. Command and the HTTP method in Type pick the endpoint, and Data holds
 * the JSON body, set only through SetData. Response and Callback are filled or invoked by the
 * service, and Dispose only nulls Callback.
 */
using System;
using Newtonsoft.Json;

namespace Assets.Scripts.Project.Services.Vo
{
	[Serializable]
	public class RequestVo
	{
		public string Command { get; set; }
		//***** FIELDS ***** //
		public ServiceCallback Callback { get; set; }

		public GenericResponseVo Response { get; set; }

		public string Data { get; private set; }

		public string Type { get; set; }

		//***** PUBLIC METHODS ***** //
		public RequestVo()
		{
		}

		public T GetData<T>() where T : new ()
		{
			return JsonConvert.DeserializeObject<T>(Data);
		}

		public void SetData<T>(T data)
		{
			Data = JsonConvert.SerializeObject(data);
		}

		public void SetData(string data)
		{
			Data = data;
		}

		public void Dispose()
		{
			Callback = null;
		}

	}
}
