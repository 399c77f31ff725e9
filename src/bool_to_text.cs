/*
 * Converts between bool and the "1"/"0" text that the appSettings flags are stored as.
 */
namespace WpfApp5
{
    public class bool_to_text
    {
        /// <summary>bool（text）をbool型に。</summary>
        public static bool to_bool(string text)
        {
            // Only "1" gives true; "0", null, empty or "true" all give false.
            bool value = false;

            if (text == "1")
            {
                value = true;
            }
            if (text == "0")
            {
                value = false;
            }

            return value;
        }

        /// <summary>bool型を（text）をstringに。</summary>
        public static string to_st(bool text)
        {
            // Every bool maps to "1" or "0", so the empty default is never returned.
            string value = "";

            if (text == true)
            {
                value = "1";
            }
            if (text == false)
            {
                value = "0";
            }
            return value;
        }
    }
}
