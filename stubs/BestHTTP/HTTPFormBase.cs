// Stand-in for BestHTTP's form classes (library not available here): the fields added to a request.
using System.Collections.Generic;

namespace BestHTTP.Forms
{
    public class HTTPFieldData
    {
        public string Name { get; set; }

        public string Text { get; set; }
    }

    public class HTTPFormBase
    {
        public HTTPFormBase()
        {
            Fields = new List<HTTPFieldData>();
        }

        public List<HTTPFieldData> Fields { get; private set; }
    }
}
