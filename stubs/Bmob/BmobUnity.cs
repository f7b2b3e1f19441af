// Stand-in for the Bmob SDK's BmobUnity and its cloud: each created row is stored as one JSON line in
// a file per table under persistentDataPath/bmob.
using System;
using System.IO;
using System.Text.Json;
using cn.bmob.exception;
using cn.bmob.http;
using cn.bmob.io;
using cn.bmob.response;
using UnityEngine;

namespace cn.bmob.api
{
    public class BmobUnity : MonoBehaviour
    {
        public void Create(string tableName, BmobTable data, BmobCallback<CreateCallbackData> callback)
        {
            var output = new BmobOutput();
            data.write(output, true);
            var created = new CreateCallbackData { objectId = Guid.NewGuid().ToString("N").Substring(0, 10), createdAt = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") };
            output.fields["objectId"] = created.objectId;
            output.fields["createdAt"] = created.createdAt;
            try
            {
                string folder = Path.Combine(Application.persistentDataPath, "bmob");
                Directory.CreateDirectory(folder);
                File.AppendAllText(Path.Combine(folder, tableName + ".txt"), JsonSerializer.Serialize(output.fields) + "\n");
            }
            catch (Exception e)
            {
                callback(null, new BmobException(e.Message, e));
                return;
            }
            callback(created, null);
        }
    }
}
