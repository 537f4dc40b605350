/*
 * Envelope that each backend reply is parsed into. The payload stays a JSON string in entity until
 * GetData<T> parses it, and SetData writes it from an object or a ready string.
 */
using Newtonsoft.Json;

namespace Assets.Scripts.Project.Services.Vo
{
    public class GenericResponseVo
    {
		//***** PUBLIC FIELDS ***** //
		public bool success;
		public string errorMessage;
		public int responseCode;
		public string entity;

		//***** PUBLIC METHODS ***** //
		public T GetData<T>() where T : new ()
		{
			return JsonConvert.DeserializeObject<T>(entity);
		}

		public void SetData<T>(T data)
		{
			entity = JsonConvert.SerializeObject(data);
		}

		public void SetData(string data)
		{
			entity = data;
		}
	}
}
