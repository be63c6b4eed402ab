// Stand-in for WebApi.Hal's Link: a relation and an address template whose {name} placeholders
// are filled from an object's properties, written from what the API models call.
using System;
using System.Text.RegularExpressions;

namespace WebApi.Hal
{
    public class Link
    {
        public Link()
        {
        }

        public Link(string rel, string href)
            : this(rel, href, null)
        {
        }

        public Link(string rel, string href, string title)
        {
            Rel = rel;
            Href = href;
            Title = title;
        }

        public string Rel { get; set; }

        public string Href { get; set; }

        public string Title { get; set; }

        public Link CreateLink()
        {
            return CreateLink(null);
        }

        /// <summary>
        /// Fills each {name} placeholder, matched without regard to case, with the escaped value of
        /// the property of that name; placeholders with no such property stay as they are.
        /// </summary>
        public Link CreateLink(object parameters)
        {
            string href = Href;
            if (parameters != null && href != null)
            {
                foreach (var property in parameters.GetType().GetProperties())
                {
                    string value = Uri.EscapeDataString(Convert.ToString(property.GetValue(parameters, null)) ?? "");
                    href = Regex.Replace(href, "\\{" + property.Name + "\\}", match => value, RegexOptions.IgnoreCase);
                }
            }

            return new Link(Rel, href, Title);
        }
    }
}
