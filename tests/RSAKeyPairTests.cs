/*
 * Tests that the RSA key-pair helper writes key files prefixed with a BitStrength tag and reads
 * them back as plain RSAKeyValue XML that RSACryptoServiceProvider can use. It also tests that a
 * changed key size is honoured and that the prefix is stripped when reading from strings.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;
using Obritix.Utility.Encrypt;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Obritix.Utility.Tests
{
    public class RSAKeyPairTests
    {
        [Fact]
        public void GenAndSave_KeysReadBackFromFiles_EncryptAndDecrypt_AtTheSizeSet()
        {
            string privatePath = Path.GetTempFileName(), publicPath = Path.GetTempFileName();
            RSAKeyPair pair = new RSAKeyPair();
            pair.GenAndSave(privatePath, publicPath);

            // Both files start with the tag, and with no size set the size is 2048 bits.
            Assert.StartsWith("<BitStrength>2048</BitStrength><RSAKeyValue>", File.ReadAllText(publicPath));
            Assert.StartsWith("<BitStrength>2048</BitStrength><RSAKeyValue>", File.ReadAllText(privatePath));
            string publicKey = pair.ReadPublicKey(publicPath);
            string privateKey = pair.ReadPrivateKey(privatePath);
            Assert.Equal(publicKey, pair.PublicKey);
            Assert.Equal(privateKey, pair.PrivateKey);
            Assert.StartsWith("<RSAKeyValue>", publicKey);
            // The public key must leave out the private exponent D.
            Assert.DoesNotContain("<D>", publicKey);

            RSACryptoServiceProvider encryptor = new RSACryptoServiceProvider();
            encryptor.FromXmlString(publicKey);
            // false selects PKCS#1 v1.5 padding. The UTF-8 bytes of mixed text must survive
            // public-key encryption followed by private-key decryption.
            byte[] cipher = encryptor.Encrypt(Encoding.UTF8.GetBytes("你好 hello"), false);
            RSACryptoServiceProvider decryptor = new RSACryptoServiceProvider();
            decryptor.FromXmlString(privateKey);
            Assert.Equal("你好 hello", Encoding.UTF8.GetString(decryptor.Decrypt(cipher, false)));
            Assert.Equal(2048, decryptor.KeySize);
            // Built from the two key strings, the pair reports the 2048 size of those keys.
            Assert.Equal(2048, new RSAKeyPair(privateKey, publicKey).DwKeySize);

            // A size that is set is the one generated and written.
            pair.DwKeySize = 512;
            pair.GenAndSave(privatePath, publicPath);
            Assert.StartsWith("<BitStrength>512</BitStrength>", File.ReadAllText(privatePath));
            decryptor.FromXmlString(pair.ReadPrivateKey(privatePath));
            Assert.Equal(512, decryptor.KeySize);
            File.Delete(privatePath);
            File.Delete(publicPath);
        }

        [Fact]
        public void ReadFromString_StripsThePrefix_AndLeavesTextWithoutTheTagUnchanged()
        {
            RSAKeyPair pair = new RSAKeyPair();
            // Reading from a string drops the BitStrength prefix and also stores the result in the
            // matching property. Text without the tag comes back unchanged.
            Assert.Equal("<RSAKeyValue>k</RSAKeyValue>", pair.ReadPrivateKeyFromString("<BitStrength>2048</BitStrength><RSAKeyValue>k</RSAKeyValue>"));
            Assert.Equal("<RSAKeyValue>k</RSAKeyValue>", pair.PrivateKey);
            Assert.Equal("<RSAKeyValue>p</RSAKeyValue>", pair.ReadPublicKeyFromString("<RSAKeyValue>p</RSAKeyValue>"));
            Assert.Equal("<RSAKeyValue>p</RSAKeyValue>", pair.PublicKey);
        }
    }
}
