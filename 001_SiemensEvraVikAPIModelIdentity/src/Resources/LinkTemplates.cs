/*
 * Supplies hypermedia link templates for five resources: access levels, access groups,
 * cardholders, venues and venue views. Each nested class exposes properties that build a new Link
 * from a relation name and a route template with placeholders in braces. At type initialization
 * three maps keyed by resource name are built from those properties: the relation of each list
 * link, the route of each list link, and a set of three collection-level links. GetRelation,
 * GetHref and CreatLinks look up a type in these maps by its simple Name, so a type matches only
 * when its Name equals one of the five keys.
 */
using System.Collections.Generic;
using System.Reflection;
using WebApi.Hal;
namespace Siemens.EvraVik.API.Model.Identity.Resources
{
    /// <summary>
    /// Class to load resource template link
    /// </summary>
    public static class LinkTemplates
    {
        /// <summary>
        /// Maps each resource name to the relation of its list link; every entry is Records,
        /// because all five list links use that relation.
        /// </summary>
        private static IDictionary<string, string> _realation = LoadRelation();
        /// <summary>
        /// Maps each resource name to its list route template, with the placeholders left unfilled
        /// in braces.
        /// </summary>
        private static IDictionary<string, string> _href = LoadHref();
        /// <summary>
        /// Internal, so these templates can be reached only from this assembly; each getter builds
        /// a fresh Link on every access rather than returning a shared one.
        /// </summary>
        internal static class AccessLevel
        {
            #region AccessLevel Resource

            /// <summary>
            /// Link to get access levels
            /// </summary>
            public static Link GetAccessLevels
            {
                get
                {
                    // The list template pages by startIndex and endIndex and takes sortingOrder
                    // and searchString; unlike the cardholder and venue lists, it has no
                    // filterExpression.
                    return new Link("Records", "api/V1/webui/AccessLevels?startIndex={startIndex}&endIndex={endIndex}&sortingOrder={sortingOrder}&searchString={searchString}");
                }
            }

            /// <summary>
            /// Link to get access level
            /// </summary>
            public static Link GetAccessLevel
            {
                get
                {
                    // The single-item template selects the access level by {id}; edit and delete
                    // below use the same route and differ only in relation.
                    return new Link("AccessLevel", "api/V1/webui/accesslevels/{id}");
                }
            }

            /// <summary>
            /// Link to add access level
            /// </summary>
            public static Link AddAccessLevel
            {
                get
                {
                    return new Link("add", "api/V1/webui/accesslevels");
                }
            }

            /// <summary>
            /// Link to edit access level
            /// </summary>
            public static Link EditAccessLevel
            {
                get
                {
                    return new Link("edit", "api/V1/webui/accesslevels/{id}");
                }
            }

            /// <summary>
            /// Link to delete access level
            /// </summary>
            public static Link DeleteAccessLevel
            {
                get
                {
                    return new Link("delete", "api/V1/webui/accesslevels/{id}");
                }
            }

            /// <summary>
            /// Link to delete access level
            /// </summary>
            public static Link DeleteAccessLevels
            {
                get
                {
                    // Bulk delete relation deletebyids; the ids query value is empty and has no
                    // placeholder to fill.
                    return new Link("deletebyids", "api/V1/webui/accesslevels?ids=");
                }
            }

            /// <summary>
            /// Link to get access level count
            /// </summary>
            public static Link GetAccessLevelCount
            {
                get
                {
                    // The count template takes only searchString and, unlike the other access
                    // level routes, has no webui segment.
                    return new Link("getcount", "api/V1/AccessLevels?searchString={searchString}");
                }
            }
            #endregion
        }

        /// <summary>
        /// Follows the same pattern as AccessLevel, with the same relations and route shapes
        /// applied to access groups.
        /// </summary>
        internal static class AccessGroup
        {
            #region access group resource
            /// <summary>
            /// Link to get access groups
            /// </summary>
            public static Link GetAccessGroups
            {
                get
                {
                    return new Link("Records", "api/V1/webui/AccessGroups?startIndex={startIndex}&endIndex={endIndex}&sortingOrder={sortingOrder}&searchString={searchString}");
                }
            }

            /// <summary>
            /// Link to get access groups
            /// </summary>
            public static Link GetAccessGroup
            {
                get
                {
                    return new Link("AccessGroup", "api/V1/webui/AccessGroups/{id}");
                }
            }

            /// <summary>
            /// Link to add access group
            /// </summary>
            public static Link AddAccessGroup
            {
                get
                {
                    return new Link("add", "api/V1/webui/AccessGroups");
                }
            }

            /// <summary>
            /// Link to edit access group
            /// </summary>
            public static Link EditAccessGroup
            {
                get
                {
                    return new Link("edit", "api/V1/webui/AccessGroups/{id}");
                }
            }

            /// <summary>
            /// Link to delete access group
            /// </summary>
            public static Link DeleteAccessGroup
            {
                get
                {
                    return new Link("delete", "api/V1/webui/AccessGroups/{id}");
                }
            }

            /// <summary>
            /// Link to delete access group
            /// </summary>
            public static Link DeleteAccessGroups
            {
                get
                {
                    // The relation deletebyids is shared by all five resources, so only the route
                    // tells the bulk delete links apart.
                    return new Link("deletebyids", "api/V1/webui/AccessGroups?ids=");
                }
            }

            /// <summary>
            /// Link to get access group count
            /// </summary>
            public static Link GetAccessGroupCount
            {
                get
                {
                    return new Link("getcount", "api/V1/AccessGroups?searchString={searchString}");
                }
            }

            #endregion
        }

        /// <summary>
        /// The cardholder list and count templates add filterExpression, and two extra links cover
        /// issuing and returning visitor cards.
        /// </summary>
        internal static class Cardholder
        {
            #region cardholder resource
            /// <summary>
            /// Link to get cardholders
            /// </summary>
            public static Link GetCardholders
            {
                get
                {
                    // There are five placeholders to fill: startIndex, endIndex, filterExpression,
                    // sortingOrder and searchString.
                    return new Link("Records", "/api/V1/Cardholders?startIndex={startIndex}&endIndex={endIndex}&filterExpression={filterExpression}&sortingOrder={sortingOrder}&searchString={searchString}");
                }
            }

            /// <summary>
            /// Link to get cardholder
            /// </summary>
            public static Link GetCardholder
            {
                get
                {
                    return new Link("Cardholder", "api/V1/webui/Cardholders/{id}");
                }
            }

            /// <summary>
            /// Link to add cardholder
            /// </summary>
            public static Link AddCardholder
            {
                get
                {
                    return new Link("add", "api/V1/webui/Cardholders");
                }
            }

            /// <summary>
            /// Link to edit cardholder
            /// </summary>
            public static Link EditCardholder
            {
                get
                {
                    return new Link("edit", "api/V1/webui/Cardholders/{id}");
                }
            }

            /// <summary>
            /// Link to delete cardholder
            /// </summary>
            public static Link DeleteCardholder
            {
                get
                {
                    return new Link("delete", "api/V1/webui/Cardholders/{id}");
                }
            }

            /// <summary>
            /// Link to delete cardholder
            /// </summary>
            public static Link DeleteCardholders
            {
                get
                {
                    return new Link("deletebyids", "api/V1/webui/Cardholders?ids=");
                }
            }

            /// <summary>
            /// Link to get cardholders count
            /// </summary>
            public static Link GetCardholdersCount
            {
                get
                {
                    // The count takes the same searchString and filterExpression as the list,
                    // without the paging or sorting placeholders.
                    return new Link("getcount", "/api/V1/Cardholders?searchString={searchString}&filterExpression={filterExpression}");
                }
            }

            /// <summary>
            /// Link to issue visitor card
            /// </summary>
            public static Link VisitorIssueCard
            {
                get
                {
                    // The visitor issue and return links are absent from all three maps below, so
                    // they are reached only through these properties.
                    return new Link("IssueVisitor", "api/V1/webui/cardholders/IssueVisitor");
                }
            }

            /// <summary>
            /// Link to return visitor card
            /// </summary>
            public static Link VisitorReturnCard
            {
                get
                {
                    return new Link("ReturnVisitor", "api/V1/webui/cardholders/ReturnVisitor");
                }
            }

            #endregion
        }

        /// <summary>
        /// Venue links follow the same list and count shapes as cardholders, including
        /// filterExpression.
        /// </summary>
        internal static class Venue
        {
            #region venue resource
            /// <summary>
            /// Link to get venues
            /// </summary>
            public static Link GetVenues
            {
                get
                {
                    return new Link("Records", "/api/V1/Venues?startIndex={startIndex}&endIndex={endIndex}&filterExpression={filterExpression}&sortingOrder={sortingOrder}&searchString={searchString}");
                }
            }

            /// <summary>
            /// Link to get venue
            /// </summary>
            public static Link GetVenue
            {
                get
                {
                    return new Link("Venue", "api/V1/webui/Venues/{id}");
                }
            }

            /// <summary>
            /// Link to add venue
            /// </summary>
            public static Link AddVenue
            {
                get
                {
                    return new Link("add", "api/V1/webui/Venues");
                }
            }

            /// <summary>
            /// Link to edit venue
            /// </summary>
            public static Link EditVenue
            {
                get
                {
                    return new Link("edit", "api/V1/webui/Venues/{id}");
                }
            }

            /// <summary>
            /// Link to delete venue
            /// </summary>
            public static Link DeleteVenue
            {
                get
                {
                    return new Link("delete", "api/V1/webui/Venues/{id}");
                }
            }

            /// <summary>
            /// Link to delete venues
            /// </summary>
            public static Link DeleteVenues
            {
                get
                {
                    return new Link("deletebyids", "api/V1/webui/Venues?ids=");
                }
            }

            /// <summary>
            /// Link to get venues count
            /// </summary>
            public static Link GetVenuesCount
            {
                get
                {
                    return new Link("getcount", "/api/V1/Venues?searchString={searchString}&filterExpression={filterExpression}");
                }
            }

            #endregion
        }

        /// <summary>
        /// The venue view list and count share one route with no placeholders and differ only by
        /// relation.
        /// </summary>
        internal static class VenueView
        {
            #region venue resource
            /// <summary>
            /// Link to get venues
            /// </summary>
            public static Link GetVenueViews
            {
                get
                {
                    return new Link("Records", "/api/V1/VenueViews");
                }
            }

            /// <summary>
            /// Link to get venue
            /// </summary>
            public static Link GetVenueView
            {
                get
                {
                    // The single-item relation here is VenueViews, plural, whereas the other
                    // resources use a singular name such as Venue or Cardholder.
                    return new Link("VenueViews", "api/V1/webui/VenueViews/{id}");
                }
            }

            /// <summary>
            /// Link to add venue
            /// </summary>
            public static Link AddVenueView
            {
                get
                {
                    return new Link("add", "api/V1/webui/VenueViews");
                }
            }

            /// <summary>
            /// Link to edit venue
            /// </summary>
            public static Link EditVenueView
            {
                get
                {
                    return new Link("edit", "api/V1/webui/VenueViews/{id}");
                }
            }

            /// <summary>
            /// Link to delete venue
            /// </summary>
            public static Link DeleteVenueView
            {
                get
                {
                    return new Link("delete", "api/V1/webui/VenueViews/{id}");
                }
            }

            /// <summary>
            /// Link to delete venues
            /// </summary>
            public static Link DeleteVenueViews
            {
                get
                {
                    return new Link("deletebyids", "api/V1/webui/VenueViews?ids=");
                }
            }

            /// <summary>
            /// Link to get venues count
            /// </summary>
            public static Link GetVenueViewsCount
            {
                get
                {
                    return new Link("getcount", "/api/V1/VenueViews");
                }
            }

            #endregion
        }

        /// <summary>
        /// Runs once from the static field initializer; each key is the resource name that a
        /// caller's MemberInfo.Name is compared against.
        /// </summary>
        private static IDictionary<string, string> LoadRelation()
        {
            return new Dictionary<string, string>
            {
                {
                    "AccessLevel", AccessLevel.GetAccessLevels.Rel
                    }, 
                    {
                        "AccessGroup", 
                        AccessGroup.GetAccessGroups.Rel
                    }, 
                    {
                        "Cardholder", 
                        Cardholder.GetCardholders.Rel
                    },
                    {
                        "Venue", 
                        Venue.GetVenues.Rel
                    },
                    {
                        "VenueView", 
                        VenueView.GetVenueViews.Rel
                    },
            };
        }

        /// <summary>
        /// Same five keys as the relation map, each paired with the href of the matching list link.
        /// </summary>
        private static IDictionary<string, string> LoadHref()
        {
            return new Dictionary<string, string>
            {
                {
                    "AccessLevel", AccessLevel.GetAccessLevels.Href
                    }, 
                    {
                        "AccessGroup", 
                        AccessGroup.GetAccessGroups.Href
                    }, 
                    {
                        "Cardholder", 
                        Cardholder.GetCardholders.Href
                    },
                    {
                        "Venue", 
                        Venue.GetVenues.Href
                    },
                    {
                        "VenueView", 
                        VenueView.GetVenueViews.Href
                    },
            };
        }

        /// <summary>
        /// Example: a type whose Name is Venue yields Records; a null type gives null, and an
        /// unlisted name gives an empty string rather than null.
        /// </summary>
        public static string GetRelation(MemberInfo representationType)
        {
            if (representationType == null)
            {
                return null;
            }

            if (!_realation.ContainsKey(representationType.Name))
            {
                return "";
            }

            return _realation[representationType.Name];
        }

        /// <summary>
        /// Same lookup over the route map; for a type named Cardholder it returns the list template
        /// with its five placeholders still unfilled.
        /// </summary>
        public static string GetHref(MemberInfo representationType)
        {
            if (representationType == null)
            {
                return null;
            }

            if (!_href.ContainsKey(representationType.Name))
            {
                return "";
            }

            return _href[representationType.Name];
        }
        /// <summary>
        /// Static initializers run in textual order, so this map is built after the other two;
        /// LoadLinks reads only the nested link properties and none of the other fields.
        /// </summary>
        private static IDictionary<string, List<Link>> _links = LoadLinks();
        private static IDictionary<string, List<Link>> LoadLinks()
        {
            // Each of the five resources gets three links in fixed order, add, count and bulk
            // delete, each produced by calling CreateLink on the template.
            _links = new Dictionary<string, List<Link>>
            {
                {
                    "AccessLevel", 
                    new List<Link>
                    {                       
                        AccessLevel.AddAccessLevel.CreateLink(),
                        AccessLevel.GetAccessLevelCount.CreateLink(),
                        AccessLevel.DeleteAccessLevels.CreateLink()
                    }
                },
                {
                    "AccessGroup", 
                    new List<Link>
                    {                       
                        AccessGroup.AddAccessGroup.CreateLink(),
                        AccessGroup.GetAccessGroupCount.CreateLink(),
                        AccessGroup.DeleteAccessGroups.CreateLink()
                    }
                },
                {
                    "Cardholder", 
                    new List<Link>
                    {                       
                        Cardholder.AddCardholder.CreateLink(),
                        Cardholder.GetCardholdersCount.CreateLink(),
                        Cardholder.DeleteCardholders.CreateLink()
                    }
                },
                {
                    "Venue", 
                    new List<Link>
                    {                       
                        Venue.AddVenue.CreateLink(),
                        Venue.GetVenuesCount.CreateLink(),
                        Venue.DeleteVenues.CreateLink()
                    }
                },
                {
                    "VenueView", 
                    new List<Link>
                    {                       
                        VenueView.AddVenueView.CreateLink(),
                        VenueView.GetVenueViewsCount.CreateLink(),
                        VenueView.DeleteVenueViews.CreateLink()
                    }
                },
            };
            return _links;
        }
        /// <summary>
        /// Appends a type's three collection links to links in their stored order; a null type or
        /// an unlisted Name adds nothing.
        /// </summary>
        public static void CreatLinks(IList<Link> links, MemberInfo type)
        {
            if (type != null)
            {
                // links must be a List<Link> at runtime, because it is cast before AddRange; any
                // other IList implementation makes the cast throw InvalidCastException.
                if (_links.ContainsKey(type.Name))
                {
                    ((List<Link>)links).AddRange(_links[type.Name]);
                }
            }
        }
    }
}
