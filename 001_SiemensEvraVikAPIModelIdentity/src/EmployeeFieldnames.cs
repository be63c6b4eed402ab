/*
 * Pairs a field name with a display label and an integer DataType.
 */
namespace Siemens.EvraVik.API.Model.Identity
{
    public class EmployeeFieldnames
    {

        public int DataType { get; set; }

        public string Display { get; set; }


        public string FieldName { get; set; }
    }
}
