/*
 * Pairs an outcome Flag with an input-validation-failed marker; the only constructor sets both,
 * and both stay settable afterwards.
 */
namespace Siemens.EvraVik.API.Model.Identity
{
    public class BooleanResult
    {
        public BooleanResult(bool result, bool isInputValidationFailed)
        {
            this.Flag = result;
            this.IsInputValidationFailed = isInputValidationFailed;
            
        }

        public bool Flag { get; set; }
        public bool IsInputValidationFailed { get; set; }


    }
}
