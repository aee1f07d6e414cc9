// Stand-in for Aspose.Html (Aspose.Html, .Services, .Net): the configuration of a document, its sandbox flags and
// its network service with the chain of message handlers. The stand-in's documents load no resource (see
// HTMLDocument), so no request ever reaches the chain: a handler kept there is never asked.
using System;
using System.Collections.Generic;
using System.Net;
using Aspose.Html.Net;
using Aspose.Html.Services;

namespace Aspose.Html
{
    [Flags]
    public enum Sandbox { None = 0, Plugins = 8, Scripts = 64 }

    public class Configuration : IDisposable
    {
        readonly NetworkService network = new NetworkService();

        public Sandbox Security { get; set; }

        public TService GetService<TService>() where TService : class { return network as TService; }

        public void Dispose() { }

        class NetworkService : INetworkService
        {
            public IList<MessageHandler> MessageHandlers { get; } = new List<MessageHandler>();
        }
    }
}

namespace Aspose.Html.Services
{
    public interface INetworkService
    {
        IList<MessageHandler> MessageHandlers { get; }
    }
}

namespace Aspose.Html.Net
{
    public abstract class MessageHandler
    {
        public abstract void Invoke(INetworkOperationContext context);

        // The end of the chain: with no resource loading there is nothing further to hand the request to.
        protected void Next(INetworkOperationContext context) { }
    }

    public interface INetworkOperationContext
    {
        RequestMessage Request { get; }
        ResponseMessage Response { get; set; }
    }

    public class RequestMessage
    {
        public Url RequestUri { get; set; }
    }

    public class Url
    {
        // The scheme with its colon, e.g. "http:".
        public string Protocol { get; set; }
    }

    public class ResponseMessage
    {
        public ResponseMessage(HttpStatusCode statusCode) { StatusCode = statusCode; }

        public HttpStatusCode StatusCode { get; }
        public RequestMessage Request { get; set; }
        public StringContent Content { get; set; }
    }

    public class StringContent
    {
        public StringContent(string content) { Text = content; }

        internal string Text { get; }
    }
}
