using TMPro;
using Xunit;

public class ValidatorTests
{
    static (string text, int pos) Type(TMP_InputValidator field, string keys)
    {
        string text = "";
        int pos = 0;
        foreach (char ch in keys) field.Validate(ref text, ref pos, ch);
        return (text, pos);
    }

    [Fact]
    public void DigitFieldKeepsDigitsAndRefusesALetter()
    {
        Assert.Equal(("123", 3), Type(new TMP_DigitValidator(), "12a3"));
    }

    [Fact]
    public void PhoneFieldFormatsTenDigitsRefusesLettersAndStopsAtFourteen()
    {
        Assert.Equal(("(123) 456-7890", 14), Type(new TMP_PhoneNumberValidator(), "123x4567890"));
        Assert.Equal(("(123) 456-7890", 14), Type(new TMP_PhoneNumberValidator(), "1234567890123"));
    }
}
