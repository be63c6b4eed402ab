// Stand-in for WebApi.Hal's SimpleListRepresentation: a representation that carries a list of
// resources, written from what the API models call.
using System.Collections.Generic;

namespace WebApi.Hal
{
    public abstract class SimpleListRepresentation<TResource> : Representation
        where TResource : Representation
    {
        protected SimpleListRepresentation()
            : this(new List<TResource>())
        {
        }

        protected SimpleListRepresentation(IList<TResource> list)
        {
            ResourceList = list;
        }

        public IList<TResource> ResourceList { get; set; }
    }
}
