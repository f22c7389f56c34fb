// Stand-in for BestHTTP's HTTPResponse (library not available here): status and body of a finished request.
using System.Text;

namespace BestHTTP
{
    public class HTTPResponse
    {
        private string _text;

        internal HTTPResponse(int statusCode, string message, byte[] data)
        {
            StatusCode = statusCode;
            Message = message;
            Data = data;
        }

        public int StatusCode { get; private set; }

        public string Message { get; private set; }

        public byte[] Data { get; private set; }

        public bool IsSuccess
        {
            // Here 304 Not Modified counts as a failure, unlike BestHTTP, whose IsSuccess also
            // accepts 304.
            get { return StatusCode >= 200 && StatusCode < 300; }
        }

        public string DataAsText
        {
            get
            {
                if (_text == null && Data != null)
                {
                    _text = Encoding.UTF8.GetString(Data);
                }
                return _text;
            }
        }
    }
}
