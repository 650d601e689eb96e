/*
 * Checks SecurityUtilities' static helpers: the character-map cipher, spelling numbers as digit
 * words, validating licence keys and serial numbers, and laying out licence text in blocks. Each
 * test either round-trips a value through a pair of helpers or feeds in malformed input and
 * expects a rejection.
 */
using System;
using GalneTix.Security;
using Xunit;

namespace GalneTix.Tests
{
    public class SecurityTests
    {
        #region ENCRYPT
        [Fact]
        public void EncryptDecrypt_RoundTripsUpperCased()
        {
            // Longer than the 44-character map, so both the wrap in Encrypt and the negative
            // branch in Decrypt are taken.
            string sText = "<Licence>Acme Co 12/31/2008 23:59:01 = ?&/</Licence>";
            string sCoded = SecurityUtilities.Encrypt(sText);

            // Encrypting keeps the length. Decrypt is given the coded text lower-cased and still
            // returns the upper-cased original, so decoding ignores case.
            Assert.NotEqual(sText.ToUpper(), sCoded);
            Assert.Equal(sText.Length, sCoded.Length);
            Assert.Equal(sText.ToUpper(), SecurityUtilities.Decrypt(sCoded.ToLower()));
        }
        #endregion

        #region NUMBER DESCRIPTIONS
        [Theory]
        [InlineData(7, "ZEROSEVEN")]
        [InlineData(1234567890, "ONETWOTHREEFOURFIVESIXSEVENEIGHTNINEZERO")]
        public void NumberDescription_IntRoundTrip(int iNumber, string sDescription)
        {
            // A single digit comes back with a leading ZERO, as 7 gives "ZEROSEVEN", while ten
            // digits are spelled one word per digit with no padding.
            Assert.Equal(sDescription, SecurityUtilities.NumberToDescription(iNumber));
            Assert.Equal(iNumber, SecurityUtilities.DescriptionToInteger(sDescription));
        }

        [Theory]
        [InlineData(3L, "ZEROTHREE")]
        [InlineData(9876543210L, "NINEEIGHTSEVENSIXFIVEFOURTHREETWOONEZERO")]
        public void NumberDescription_LongRoundTrip(long lNumber, string sDescription)
        {
            // The long overload follows the same rule, and 9876543210 lies beyond int range.
            Assert.Equal(sDescription, SecurityUtilities.NumberToDescription(lNumber));
            Assert.Equal(lNumber, SecurityUtilities.DescriptionToLong(sDescription));
        }
        #endregion

        #region KEYS
        /// <summary>
        /// The first text stops after the count, the second has no fields, and the third carries a
        /// body that is not coded licence text.
        /// </summary>
        [Theory]
        [InlineData("BEGIN LICENSE\nACME\n00005")]
        [InlineData("BEGIN LICENSE\nEND LICENSE")]
        [InlineData("BEGIN LICENSE\nACME\n00005\n11111-11111-11111-11111-11111-11111\nQWERTY\nEND LICENSE")]
        public void IsValidKey_RejectsTextThatIsNoKey(string sText)
        {
            Assert.False(SecurityUtilities.IsValidKey(sText));
        }

        [Theory]
        [InlineData("<OTHERINFO>ACME</OTHERINFO>")]
        [InlineData("<CONFERENCELICENSEINFO></CONFERENCELICENSEINFO>")]
        public void IsValidKey_RejectsCodedBodyThatIsNoLicence(string sBody)
        {
            // The frame around the coded body is well formed, so the body alone decides the
            // result: one has the wrong element, the other an empty licence element.
            string sText = "BEGIN LICENSE\nZZZZ\n00005\n11111-11111-11111-11111-11111-11111\n"
                + SecurityUtilities.LicenseStringFormat(SecurityUtilities.Encrypt(sBody)) + "\nEND LICENSE";

            Assert.False(SecurityUtilities.IsValidKey(sText));
        }

        [Theory]
        [InlineData("12345-12345-12345-12345-12345")]
        [InlineData("12345-12345-12345-12345-12345-1234")]
        [InlineData("23456-12345-12345-12345-12345-12345")]
        public void SerialNumberValidate_Rejects(string sSerial)
        {
            // Month 1 is missing from the third serial's first group.
            Assert.False(SecurityUtilities.SerialNumberValidate(new DateTime(2008, 1, 15, 10, 20, 30), sSerial));
        }
        #endregion

        #region FORMAT
        [Fact]
        public void LicenseStringFormat_BlocksAndLinesThenUnformats()
        {
            string sText = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789=/<>:XYZ";
            string sFormatted = SecurityUtilities.LicenseStringFormat(sText);

            // Each ten-character block is followed by five spaces, with four blocks to a line, so
            // the 44 characters give 40 on the first line and 4 on the next. Unformatting strips
            // the padding and the line break.
            Assert.Equal("ABCDEFGHIJ     KLMNOPQRST     UVWXYZ0123     456789=/<>     " + Environment.NewLine + ":XYZ",
                sFormatted);
            Assert.Equal(sText, SecurityUtilities.LicenseStringUnformat(sFormatted));
        }
        #endregion
    }
}
