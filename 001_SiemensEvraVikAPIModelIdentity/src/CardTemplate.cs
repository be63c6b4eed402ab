/*
 * CardTemplate holds a template's id, name, page style and front and back pages; CustomFields
 * pairs a field name and behaviour with an object value of any type.
 */
using WebApi.Hal;

namespace Siemens.EvraVik.API.Model.Identity
{
    public class CustomFields
    {
        public string FieldName { get; set; }

        public object FieldValue { get; set; }

        public string Behaviour { get; set; }
    }
    public class CardTemplate: Representation
    {
        public string Name { get; set; }


        public string Id { get; set; }


        public string PageStyle { get; set; }

        public string FrontPage { get; set; }


        public string BackPage { get; set; }


    }
}
