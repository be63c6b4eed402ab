// Stand-in for WebApi.Hal's Representation (the library is not served here): the base of every
// HAL resource of the API models, written from what the models call.
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace WebApi.Hal
{
    public abstract class Representation
    {
        public virtual string Rel { get; set; }

        public virtual string Href { get; set; }

        public IList<Link> Links { get; set; } = new List<Link>();

        protected virtual void CreateHypermedia()
        {
        }

        /// <summary>
        /// The links are derived from the resource, so they are built afresh each time it is
        /// serialized and go out with it.
        /// </summary>
        [OnSerializing]
        private void OnSerializing(StreamingContext context)
        {
            Links = new List<Link>();
            CreateHypermedia();
        }
    }
}
