/*
 * Parses strings to int, either strictly or by falling back to 0.
 */
namespace Dranetia.EvraVik.Wrapper.Helpers
{
    public static class Extensions
    {
        #region Methods

        public static int ConvertToInt32(this string value, bool suppressThrow = false)
        {
            if (suppressThrow)
            {
                // TryParse sets result to 0 on failure, so null, empty or overflowing text such as
                // "3000000000" returns 0.
                int.TryParse(value, out int result);
                return result;
            }

            return int.Parse(value);
        }

        #endregion
    }
}
