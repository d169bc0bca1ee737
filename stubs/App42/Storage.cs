// Stand-in for the App42 cloud storage client (com.shephertz.app42...): a small working replacement
// with no network. FindDocumentById reads <folder>/<db>/<collection>/<docId>.json, the folder from the
// setting APP42_STORAGE_DIR; each non-empty line of the file is one JSON document.
using System;
using System.Collections.Generic;
using System.IO;
using com.shephertz.app42.paas.sdk.csharp.storage;

namespace com.shephertz.app42.paas.sdk.csharp
{
    public interface App42CallBack
    {
        void OnSuccess(object response);
        void OnException(Exception e);
    }

    public class App42Exception : Exception
    {
        public App42Exception(string message) : base(message) { }
    }

    public class ServiceAPI
    {
        public ServiceAPI(string apiKey, string secretKey) { }
        public StorageService BuildStorageService() { return new StorageService(); }
    }
}

namespace com.shephertz.app42.paas.sdk.csharp.storage
{
    public class Storage
    {
        public class JSONDocument
        {
            readonly string doc;
            public JSONDocument(string doc) { this.doc = doc; }
            public string GetJsonDoc() { return doc; }
        }

        readonly List<JSONDocument> docs = new List<JSONDocument>();
        public Storage(IEnumerable<string> documents) { foreach (string d in documents) docs.Add(new JSONDocument(d)); }
        public IList<JSONDocument> GetJsonDocList() { return docs; }
    }

    public class StorageService
    {
        public void FindDocumentById(string dbName, string collectionName, string docId, App42CallBack callBack)
        {
            string folder = Environment.GetEnvironmentVariable("APP42_STORAGE_DIR") ?? "";
            string file = Path.Combine(folder, dbName, collectionName, docId + ".json");
            if (folder == "" || !File.Exists(file))
            {
                callBack.OnException(new App42Exception("Document by id " + docId + " does not exist."));
                return;
            }
            var lines = new List<string>();
            foreach (string line in File.ReadAllLines(file)) if (line.Trim() != "") lines.Add(line.Trim());
            callBack.OnSuccess(new Storage(lines));
        }
    }
}
