/*
 * Exception that carries an error code string, set once in the constructor and read through
 * ErrorCode. The base message is left unset.
 */
#define CODE_ANALYSIS
using System;
using System.Diagnostics.CodeAnalysis;

namespace Siemens.EvraVik.API.Model.Monitoring
{
    /// <summary>
    /// SuppressMessage is conditional on CODE_ANALYSIS, so the define at the top is what keeps
    /// these attributes in the compiled type.
    /// </summary>
    [SuppressMessage("Microsoft.Usage", "CA2237:MarkISerializableTypesWithSerializable", Justification = "Not made serializable")]
    [SuppressMessage("Microsoft.Design", "CA1032:ImplementStandardExceptionConstructors", Justification = "Exception constructor will be updated as and when it is required")]
    public class FaultException : Exception
    {
        public FaultException(string errorCode)
        {
            ErrorCode = errorCode;
        }

        public string ErrorCode { get; private set; }
    }
}
