// Stand-in for Syncfusion.Pdf.Primitives.PdfDictionary: the entries of a field, which
// PdfLoadedField.GetValue and SetValue read and write.
using System.Collections.Generic;

namespace Syncfusion.Pdf.Primitives
{
    public class PdfDictionary
    {
        private readonly Dictionary<string, object> items = new Dictionary<string, object>();

        public bool ContainsKey(string key)
        {
            return items.ContainsKey(key);
        }

        internal object this[string key]
        {
            get => items.TryGetValue(key, out object value) ? value : null;
            set => items[key] = value;
        }
    }
}
