// Stand-in for the Bmob SDK's cn.bmob.io, http, response and exception namespaces: a table row is
// written to a BmobOutput and read back from a BmobInput, both kept as JSON.
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace cn.bmob.io
{
    public class BmobTable
    {
        public virtual void readFields(BmobInput input) { }
        public virtual void write(BmobOutput output, bool all) { }
    }

    public class BmobInt
    {
        readonly int value;
        public BmobInt(int value) { this.value = value; }
        public int Get() => value;
        public static implicit operator BmobInt(int value) => new BmobInt(value);
    }

    public class BmobOutput
    {
        internal readonly Dictionary<string, object> fields = new Dictionary<string, object>();
        public void Put(string name, object value) => fields[name] = value is BmobInt i ? i.Get() : value;
    }

    public class BmobInput
    {
        readonly JsonElement row;

        /// <summary>A stored row: one line of a table's file.</summary>
        public BmobInput(string json) { row = JsonDocument.Parse(json).RootElement; }

        public BmobInt getInt(string name) => row.TryGetProperty(name, out JsonElement v) ? v.GetInt32() : null;
        public string getString(string name) => row.TryGetProperty(name, out JsonElement v) ? v.GetString() : null;
    }
}

namespace cn.bmob.exception
{
    public class BmobException : Exception
    {
        public BmobException(string message, Exception inner) : base(message, inner) { }
    }
}

namespace cn.bmob.response
{
    public class CreateCallbackData
    {
        public string objectId;
        public string createdAt;
    }
}

namespace cn.bmob.http
{
    public delegate void BmobCallback<T>(T resp, cn.bmob.exception.BmobException exception);
}
