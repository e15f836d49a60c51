// Stand-in for the Parse SDK's ParseObject (namespace Parse): there is no server here; SaveAsync records and logs
// it ("Parse: saved CLASS") and returns a completed task, so that results can be read.
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Parse
{
    public class ParseObject
    {
        /// <summary>Every object saved, in order (the stand-in's record).</summary>
        public static readonly List<ParseObject> Saved = new List<ParseObject>();

        public ParseObject(string className) { ClassName = className; }

        public string ClassName { get; }

        public object this[string key] { set { } }

        public Task SaveAsync()
        {
            Saved.Add(this);
            UnityEngine.Debug.Log("Parse: saved " + ClassName);
            return Task.CompletedTask;
        }
    }
}
