/*
 * Checks that bool_to_text reads "1" as true, reads other strings as false, and writes flags as
 * "1" and "0".
 */
using WpfApp5;
using Xunit;

public class BoolToTextTests
{
    [Fact]
    public void Settings_flags_are_1_and_0()
    {
        Assert.True(bool_to_text.to_bool("1"));
        Assert.False(bool_to_text.to_bool("0"));
        Assert.False(bool_to_text.to_bool(""));
        // Even "true" reads as false, so the stored flags must be the digits.
        Assert.False(bool_to_text.to_bool("true"));

        Assert.Equal("1", bool_to_text.to_st(true));
        Assert.Equal("0", bool_to_text.to_st(false));
    }
}
