/*
 * Plain record pairing an area id with its name and cluster text.
 */
namespace Siemens.EvraVik.API.Model.Identity
{
    public class ApbAreaInfo
    {
        public int AreaId { get; set; }

        public string AreaName { get; set; }

        public string Cluster { get; set; }
    }
}
