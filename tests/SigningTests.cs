// J30: signing and verifying a message, random keys.
using System.Linq;
using Xunit;

namespace Tests
{
    public class SigningTests : EngineTest
    {
        [Fact]
        public void ExecuteSignsAndVerifiesTheMessage()
        {
            SignatureHandler.Execute("hello world");
            Assert.Contains("Message 'hello world' is valid", Lines);
        }

        [Fact]
        public void ASignatureFailsForAnotherMessage()
        {
            SignatureHandler.Execute("first");
            var signature = SignatureHandler.SignMessage("first", out _);
            SignatureHandler.SignMessage("second", out var otherHash);
            Assert.False(SignatureHandler.VerifySignedMessage(otherHash, signature));
        }

        [Fact]
        public void RandomKeysAreTwentyLettersAndDigits()
        {
            var key = SignatureHandler.GenerateRandomkey();
            Assert.Equal(20, key.Length);
            Assert.True(key.All(char.IsLetterOrDigit));
            Assert.NotEqual(key, SignatureHandler.GenerateRandomkey());
        }
    }
}
