/*
 * Holds fixed strings for calling the EvraVik web API: a URL validation pattern and relative
 * endpoint paths for two areas, HR data under /api/v1/hr (cardholders, work groups, credential
 * profiles, access points) and management data under /api/management/v1 (alarms, input and output
 * points, interfaces, commands, status, message subscriptions). Paths containing {0}, {1} or {2}
 * are templates with positional slots; the rest are complete as written.
 */
namespace Dranetia.EvraVik.Wrapper.Helpers
{
    public static class Constants
    {
        public static class Regex
        {
            public static readonly string URL = @"^(http:\/\/|https:\/\/){0,1}([A-Za-z0-9.-]{2,}.[A-Za-z]{2,4}|(25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\.(25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\.(25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\.(25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?))(:[0-9]{1,5})?\/?([a-zA-Z0-9]{1,}\/?){0,}$";
        }

        public static class EvraVikPrefixes
        {
            public const string Authentication = "/api/v1/hr/authentication";
            /// <summary>
            /// Unlike ManagementAuthenticationRenew, this renew path puts the token in the path
            /// itself as {0}, after the literal text token=.
            /// </summary>
            public const string AuthenticationRenew = "/api/v1/hr/authentication/token={0}";
            public const string ManagementAuthentication = "/api/management/v1/authentication/login";
            public const string ManagementAuthenticationLogout = "/api/management/v1/authentication/logout";
            public const string ManagementAuthenticationRenew = "/api/management/V1/Authentication/Renew";

            /// <summary>
            /// The braces here are literal JSON for sorting and filtering, not slots, so the string
            /// must be used as written; passing it through string.Format would throw a
            /// FormatException.
            /// </summary>
            public const string GetAllPersonnel = "/api/v1/hr/Cardholders?searchString=&appId=Cardholders&fields=FirstName,LastName,EmployeeNumber,StartDate,EndDate,PrimaryWorkgroupName,BaseCardNumber,LastUpdatedDateTime,Reference&sortingOrder={\"FieldName\":\"LastName\",\"Value\":\"\",\"SortingOrder\":0}&filterExpression={ 'Identifier': '','LogicalOperator': 0, 'FilterExpressions': [ { 'Identifier': '', 'LogicalOperator':0, 'IsNegated': false } ], 'ConditionExpressions': [ { 'FieldName': 'FirstName', 'Value': '', 'ConditionalOperator': 2 }, ], 'IsNegated': false, }";
            public const string GetPersonnel = "/api/v1/hr/cardholders?id={0}";
            public const string PostPersonnel = "/api/v1/hr/cardholders";

            public const string GetPersonnelCount = "/api/v1/hr/cardholders?searchString=&appId=Cardholders&fields=FirstName&filterExpression={}";
            public const string GetPhoto = "/api/v1/hr/cardholders?imgId={0}&token={1}";

            public const string ActionCommand = "/api/management/v1/command";

            public const string GetState = "/api/management/V1/Status?objectType={0}&token={1}";

            public const string GetAllAlarmMessages = "/api/management/v1/alarms";
            public const string GetAlarmMessage = "/api/management/v1/alarms/{0}";
            public const string AlarmMessageAction = "/api/management/v1/alarms";

            public const string GetAllAlarmClassifications = "/api/management/v1/alarmclasses";
            public const string GetAlarmClassification = "/api/management/v1/alarmclasses/{0}";

            public const string GetAllInputPoints = "/api/management/v1/inputpoints";
            public const string GetInputPoint = "/api/management/v1/inputpoints/{0}";

            public const string GetAllOutputPoints = "/api/management/v1/outputpoints";
            public const string GetOutputPoint = "/api/management/v1/outputpoints/{0}";

            public const string GetAccessPointCount = "/api/v1/hr/accesspoints?searchString={0}";
            /// <summary>
            /// Three slots, in this order: start index, end index, search text.
            /// </summary>
            public const string GetAllAccessPoints = "/api/V1/hr/AccessPoints?startIndex={0}&endIndex={1}&searchString={2}";
            public const string GetAccessPoint = "/api/management/v1/accesspoints/{0}";

            public const string GetAllInterfaces = "/api/management/v1/interfaces";
            public const string GetInterface = "/api/management/v1/interfaces/{0}";

            /// <summary>
            /// Takes the same {0} as GetInterface and lists the doorsets beneath that interface.
            /// </summary>
            public const string GetAllDoorsets = "/api/management/v1/interfaces/{0}/doorsets";

            public const string GetGroups = "/api/V1/hr/WorkGroups";
            public const string GetGroup = "/api/V1/hr/WorkGroups?workGroupId={0}";
            /// <summary>
            /// DeleteGroup and PutGroup share one path, so only the HTTP verb sent with it tells
            /// them apart.
            /// </summary>
            public const string DeleteGroup = "/api/V1/hr/WorkGroups/{0}";
            public const string PutGroup = "/api/V1/hr/WorkGroups/{0}";
            public const string PostGroup = "/api/V1/hr/WorkGroups";
            public const string GetGroupCount = "api/v1/hr/WorkGroups?searchString=\"\"";

            public const string GetProfiles = "/api/v1/hr/CredentialProfiles";

            public const string SubscribeCredentials = "/api/v1/hr/MessageSubscription/4";
            public const string SubscribeEmployee = "/api/v1/hr/MessageSubscription/1";

            /// <summary>
            /// Each subscribe path pairs with the unsubscribe path below that carries the same
            /// messageSubscriptionType value.
            /// </summary>
            public const string EventMessages = "/api/management/V1/Messages/Subscribe?messageSubscriptionType=0";
            public const string AlarmMessages = "/api/management/V1/Messages/Subscribe?messageSubscriptionType=1";
            public const string SubscriptionEventMessages = "/api/management/V1/Messages/Subscribe?messageSubscriptionType=2";

            public const string UnsubscribeEventMessages = "/api/management/V1/Messages/Unsubscribe?messageSubscriptionType=0";
            public const string UnsubscribeAlarmMessages = "/api/management/V1/Messages/Unsubscribe?messageSubscriptionType=1";
            public const string UnsubscribeSubscriptionEventMessages = "/api/management/V1/Messages/Unsubscribe?messageSubscriptionType=2"; 
        }
    }
}
