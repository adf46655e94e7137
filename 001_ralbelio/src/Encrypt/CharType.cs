/*
 * Combinable flag values for character classes; All (0x0F) is the OR of the four classes.
 */
namespace ralbelio.Encrypt
{
    public enum CharType
    {
        None = 0,
        AlpabetLower = 0x01,
        AlpabetUpper = 0x02,
        Number = 0x04,
        Special = 0x08,
        All = 0x0F
    }
}
