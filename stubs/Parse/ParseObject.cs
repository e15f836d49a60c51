// Stand-in for the Parse SDK's ParseObject (namespace Parse): there is no server here; an object keeps its fields,
// and SaveAsync records and logs it ("Parse: saved CLASS") and returns a completed task, so that results can be read.
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Parse
{
    public class ParseObject
    {
        private readonly Dictionary<string, object> m_Fields = new Dictionary<string, object>();

        /// <summary>Every object saved, in order (the stand-in's record).</summary>
        public static readonly List<ParseObject> Saved = new List<ParseObject>();

        public ParseObject(string className) { ClassName = className; }

        public string ClassName { get; }

        public object this[string key]
        {
            get { return m_Fields[key]; }
            set { m_Fields[key] = value; }
        }

        public Task SaveAsync()
        {
            Saved.Add(this);
            UnityEngine.Debug.Log("Parse: saved " + ClassName);
            return Task.CompletedTask;
        }
    }
}
