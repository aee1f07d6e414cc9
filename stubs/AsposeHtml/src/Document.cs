// Stand-in for Aspose.Html (Aspose.Html, .Collections, .Dom): the HTML document and its nodes. The parsing is
// handed on to AngleSharp; each Aspose node wraps the AngleSharp node it stands for. AngleSharp is used
// without a loader, so a document fetches no resource and runs no script.
using System;
using System.Collections;
using System.Collections.Generic;
using AngleSharp.Dom;
using AngleSharp.Html.Dom;
using AngleSharp.Html.Parser;
using Aspose.Html.Collections;
using Aspose.Html.Dom;
using Node = Aspose.Html.Dom.Node;

namespace Aspose.Html
{
    public class HTMLDocument : IDisposable
    {
        readonly IHtmlDocument document;

        public HTMLDocument(string content, string url, Configuration configuration)
        {
            document = new HtmlParser().ParseDocument(content);
        }

        public NodeList QuerySelectorAll(string selectors) { return new NodeList(document.QuerySelectorAll(selectors)); }

        public void Dispose() { document.Dispose(); }
    }

    public class HTMLElement : Node
    {
        internal HTMLElement(IHtmlElement element) : base(element) { }

        public string TagName { get { return ((IElement)node).TagName; } }
        public string InnerHTML { get { return ((IElement)node).InnerHtml; } }
    }
}

namespace Aspose.Html.Dom
{
    public class Node
    {
        internal readonly INode node;

        internal Node(INode node) { this.node = node; }

        internal static Node Wrap(INode node)
        {
            if (node == null) return null;
            IHtmlElement element = node as IHtmlElement;
            return element != null ? new HTMLElement(element) : new Node(node);
        }

        public string TextContent { get { return node.TextContent; } }
        public Node NextSibling { get { return Wrap(node.NextSibling); } }
    }
}

namespace Aspose.Html.Collections
{
    using Node = Aspose.Html.Dom.Node;

    public class NodeList : IEnumerable<Node>
    {
        readonly IHtmlCollection<IElement> items;

        internal NodeList(IHtmlCollection<IElement> items) { this.items = items; }

        public int Length { get { return items.Length; } }
        public Node this[int index] { get { return Node.Wrap(items[index]); } }

        public IEnumerator<Node> GetEnumerator() { foreach (IElement item in items) yield return Node.Wrap(item); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
