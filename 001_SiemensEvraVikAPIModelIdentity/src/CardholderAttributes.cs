/*
 * Nine independent yes-or-no flags on a cardholder, such as the antipassback exclusions,
 * supervisor, visitor and void; each starts false, and nothing here links one flag to another.
 */
using System;
namespace Siemens.EvraVik.API.Model.Identity
{
    public class CardholderAttributes
    {
        public bool Accessibility { get; set; }

        public bool ApbExclusion { get; set; }
        
        public bool ApbReEntryExclusion { get; set; }
        
        public bool Isolate { get; set; }
        
        public bool SelfAuthorize { get; set; }
       
        public bool Supervisor { get; set; }
        
        public bool Visitor { get; set; }

        public bool Void { get; set; }

        public bool RestrictedVisitor { get; set; }
    }
}
