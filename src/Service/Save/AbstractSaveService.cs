using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;

namespace Assets.Scripts.Service.Save
{
    /// <summary>
    /// Base of the save services. Data is kept as BinaryFormatter bytes, so saved types must be
    /// [Serializable] and mark injected members [NonSerialized]. Subclasses decide where the bytes
    /// are stored.
    /// </summary>
    public abstract class AbstractSaveService : ISaveService
    {
        [Inject(ContextKeys.CONTEXT_DISPATCHER)]
        public IEventDispatcher dispatcher { get; set; }

        /// <summary>
        /// The serialized template; null until SetTemplate.
        /// </summary>
        protected byte[] _templateData;

        /// <summary>
        /// The serialized data that GetData reads.
        /// </summary>
        protected byte[] _tempData;

        public void SetTemplate(object template)
        {
            _templateData = ToByteArray(template);
        }

        public abstract void LoadData();

        public T GetData<T>()
        {
            return (T) FromByteArray(_tempData);
        }

        public abstract void SaveGame(object savedData);

        public abstract void SaveGame(object savedData, Texture2D icon);

        public abstract void ShowSaveManager();

        public abstract void Clear();

        protected byte[] ToByteArray(object data)
        {
            using (var stream = new MemoryStream())
            {
                var serializer = new BinaryFormatter();
                serializer.Serialize(stream, data);
                return stream.ToArray();
            }
        }

        protected object FromByteArray(byte[] array)
        {
            using (var stream = new MemoryStream(array))
            {
                var serializer = new BinaryFormatter();
                return serializer.Deserialize(stream);
            }
        }
    }
}
