/*
 * Generates an RSA key pair and saves each half as the provider's XML key string, prefixed by a
 * BitStrength element that records the key size. It also reads such files or strings back into the
 * PrivateKey and PublicKey properties. Reading cuts off everything up to and including the closing
 * size tag, so the stored value is the bare XML key. Content without that tag is kept unchanged.
 * The key size defaults to 2048 and is used only when generating; reading never parses it back
 * from the prefix or updates DwKeySize.
 */
using System.IO;
using System.Security.Cryptography;
using System.Xml.Serialization;
using System.Xml.XPath;

namespace Obritix.Utility.Encrypt
{
    public class RSAKeyPair
    {
        public string PrivateKey
        {
            get { return privateKey; }
            set { privateKey = value; }
        }
        public string PublicKey
        {
            get { return publicKey; }
            set { publicKey = value; }
        }

        /// <summary>
        /// Closing tag of the size prefix, which ReadKeyFromString searches for to find where the
        /// XML key starts.
        /// </summary>
        private const string SIZE_TAG = "</BitStrength>";//key size element, to know fore sure the key size

        int dwKeySize = 2048;

        public int DwKeySize
        {
            get { return dwKeySize; }
            set { dwKeySize = value; }
        }
        private string privateKey;
        private string publicKey;

        public RSAKeyPair() { }
        public RSAKeyPair(string privateKey, string publicKey)
            : this(privateKey, publicKey, 2048)
        {
        }
        public RSAKeyPair(string privateKey, string publicKey, int dwKeySize)
        {
            this.privateKey = privateKey;
            this.publicKey = publicKey;
            this.dwKeySize = dwKeySize;
        }

        public void GenAndSave(string privateKeyPath, string publicKeyPath)
        {
            // The provider is created with dwKeySize, so DwKeySize must be set before calling
            // GenAndSave for a non-default size.
            RSACryptoServiceProvider rsa = new RSACryptoServiceProvider(dwKeySize);

            // ToXmlString(true) includes the private parameters and ToXmlString(false) only the
            // public ones, so the private file also carries the public key. With 2048 the text
            // starts "<BitStrength>2048</BitStrength><RSAKeyValue>".
            string publicAndPrivateKey = "<BitStrength>" + dwKeySize.ToString() + SIZE_TAG + rsa.ToXmlString(true);
            string publicOnlyKey = "<BitStrength>" + dwKeySize.ToString() + SIZE_TAG + rsa.ToXmlString(false);
            rsa.Dispose();

            File.WriteAllText(publicKeyPath, publicOnlyKey);
            File.WriteAllText(privateKeyPath, publicAndPrivateKey);
        }

        public string ReadPrivateKey(string privateKeyPath)
        {
            privateKey = ReadKey(privateKeyPath);
            return privateKey;
        }

        public string ReadPrivateKeyFromString(string content)
        {
            privateKey = ReadKeyFromString(content);
            return privateKey;
        }

        public string ReadPublicKey(string publicKeyPath)
        {
            publicKey = ReadKey(publicKeyPath);
            return publicKey;
        }

        public string ReadPublicKeyFromString(string content)
        {
            publicKey = ReadKeyFromString(content);
            return publicKey;
        }

        private string ReadKey(string path)
        {
            string content = File.ReadAllText(path);
            return ReadKeyFromString(content);
        }

        private string ReadKeyFromString(string content)
        {
            // Example: for "<BitStrength>2048</BitStrength><RSAKeyValue>...", tagIndex is 17 (13
            // chars of opening tag plus "2048"). Adding the tag length 14 gives 31, and Remove(0,
            // 31) leaves "<RSAKeyValue>...". Content with no tag is treated as a bare key.
            int tagIndex = content.IndexOf(SIZE_TAG);
            if (tagIndex < 0)
                return content;

            int offsetIndex = tagIndex + SIZE_TAG.Length;
            content = content.Remove(0, offsetIndex);

            return content;
        }
    }
}
