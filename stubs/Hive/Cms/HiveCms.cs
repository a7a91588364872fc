// Stand-in for the framework's CMS client. Each service keeps its local data (a JSON object) in
// <persistentDataPath>/cms/<ServiceIdentifier>.json and is configured from it at Start. Its remote data is
// fetched through UnityWebRequest from <backend>/<ServiceIdentifier>.json, where <backend> is the URL given to
// UseLegacyAzureStorageBackend, replaced by the environment variable HIVE_CMS_BACKEND_URL when that is set
// (http://127.0.0.1:port/dir or file:///dir). ProcessUpdate runs as a coroutine on a DontDestroyOnLoad host
// object (Sync services one after another, Async ones alongside); local data is saved after it; a failed fetch
// or an update that reports Error is tried again after HiveCms.RetryDelay seconds (and on the next Start).
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Hive.Json;
using UnityEngine;
using UnityEngine.Networking;

namespace Hive.Cms
{
    public enum UpdateMode
    {
        Sync,
        Async
    }

    public enum ServiceUpdaterResult
    {
        Success,
        Error
    }

    public interface IServiceUpdaterContext
    {
        ServiceUpdaterResult Result { get; set; }
    }

    public class HiveCmsConfig
    {
        internal string BackendUrl;
        internal readonly List<HiveCmsService> Services = new List<HiveCmsService>();

        public HiveCmsConfig UseLegacyAzureStorageBackend(string url)
        {
            BackendUrl = url;
            return this;
        }

        public HiveCmsConfig AddService(HiveCmsService service)
        {
            Services.Add(service);
            return this;
        }
    }

    public abstract class HiveCmsService
    {
        private class Context : IServiceUpdaterContext
        {
            public ServiceUpdaterResult Result { get; set; }
        }

        public abstract string ServiceIdentifier { get; }
        public UpdateMode UpdateMode { get; protected set; }
        public JsonObject LocalData { get; private protected set; }
        public JsonObject RemoteData { get; private set; }

        protected internal abstract void Configure();
        protected internal abstract IEnumerator ProcessUpdate(IServiceUpdaterContext context);

        private string LocalPath
        {
            get { return Path.Combine(Application.persistentDataPath, "cms", ServiceIdentifier + ".json"); }
        }

        internal void LoadLocal()
        {
            LocalData = File.Exists(LocalPath) ? JsonValue.Parse(File.ReadAllText(LocalPath)) as JsonObject : null;
            if (LocalData == null) LocalData = new JsonObject();
        }

        internal IEnumerator Update(MonoBehaviour host, string backend)
        {
            var context = new Context { Result = ServiceUpdaterResult.Error };
            using (var req = UnityWebRequest.Get(backend.TrimEnd('/') + "/" + ServiceIdentifier + ".json"))
            {
                yield return req.Send();
                if (!req.isNetworkError && req.responseCode == 200)
                {
                    RemoteData = JsonValue.Parse(Encoding.UTF8.GetString(req.downloadHandler.data)) as JsonObject;
                    context.Result = RemoteData != null ? ServiceUpdaterResult.Success : ServiceUpdaterResult.Error;
                }
            }
            if (context.Result == ServiceUpdaterResult.Success)
            {
                yield return ProcessUpdate(context);
                Directory.CreateDirectory(Path.GetDirectoryName(LocalPath));
                File.WriteAllText(LocalPath, LocalData.ToString());
            }
            Debug.LogFormat("HiveCms: {0} update {1}", ServiceIdentifier, context.Result);
            if (context.Result == ServiceUpdaterResult.Error) host.StartCoroutine(RetryLater(host, backend));
        }

        private IEnumerator RetryLater(MonoBehaviour host, string backend)
        {
            yield return new WaitForSecondsRealtime(HiveCms.RetryDelay);
            yield return Update(host, backend);
        }
    }

    public abstract class CustomConfigCmsService : HiveCmsService
    {
        protected abstract void FillProperties(JsonObject data);

        protected internal override void Configure()
        {
            FillProperties(LocalData);
        }

        protected internal override IEnumerator ProcessUpdate(IServiceUpdaterContext context)
        {
            LocalData = RemoteData;
            FillProperties(LocalData);
            yield break;
        }
    }

    public class HiveCms
    {
        private class Runner : MonoBehaviour
        {
        }

        public const string BackendUrlVariable = "HIVE_CMS_BACKEND_URL";
        public static float RetryDelay = 60f;
        public static readonly HiveCms Instance = new HiveCms();

        public void Start(HiveCmsConfig config)
        {
            var backend = System.Environment.GetEnvironmentVariable(BackendUrlVariable);
            if (string.IsNullOrEmpty(backend)) backend = config.BackendUrl;
            var go = new GameObject("HiveCms");
            Object.DontDestroyOnLoad(go);
            var host = go.AddComponent<Runner>();
            foreach (var service in config.Services)
            {
                service.LoadLocal();
                service.Configure();
            }
            host.StartCoroutine(Run(host, config.Services, backend));
        }

        private static IEnumerator Run(MonoBehaviour host, List<HiveCmsService> services, string backend)
        {
            foreach (var service in services)
            {
                if (service.UpdateMode == UpdateMode.Async) host.StartCoroutine(service.Update(host, backend));
                else yield return service.Update(host, backend);
            }
        }
    }
}
