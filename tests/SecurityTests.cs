/*
 * Checks that SimpleCipher round-trips text, including non-ASCII characters, with the same pass
 * phrase. It also checks that two encryptions of the same text differ. OneTimePassword must give a
 * password of fixed length drawn from its character set, equal for the same index and distinct
 * across five indices.
 */
using System;
using System.Linq;
using de.BrileTia.Core.Security;
using Xunit;

namespace LS.Tests
{
    public class SecurityTests
    {
        [Fact]
        public void SimpleCipherRoundTripNeedsThePassPhrase()
        {
            byte[] data = SimpleCipher.EncryptString("geheimer Text äöü", "pass");
            // Two encryptions of the same input differ, yet each still decrypts.
            Assert.NotEqual(data, SimpleCipher.EncryptString("geheimer Text äöü", "pass"));
            Assert.Equal("geheimer Text äöü", SimpleCipher.DecryptString(data, "pass"));

            string wrong;
            // A wrong pass phrase may either throw or return other text; both outcomes pass.
            try
            {
                wrong = SimpleCipher.DecryptString(data, "wrong");
            }
            catch (System.Security.Cryptography.CryptographicException)
            {
                wrong = null;
            }
            Assert.NotEqual("geheimer Text äöü", wrong);
        }

        [Fact]
        public void OneTimePasswordsAreRepeatableAndDifferPerIndex()
        {
            string first = OneTimePassword.GeneratePassword(0);
            Assert.Equal(OneTimePassword.Length, first.Length);
            Assert.All(first, c => Assert.Contains(c, OneTimePassword.Chars));
            Assert.Equal(first, OneTimePassword.GeneratePassword(0));
            var all = Enumerable.Range(0, 5).Select(OneTimePassword.GeneratePassword).ToList();
            Assert.Equal(5, all.Distinct().Count());
        }
    }
}
