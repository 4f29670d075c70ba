/*
 * Runs the library once: it uploads a temp file into a folder on a share through the file-server
 * interface, lists and removes that folder, then generates an RSA key pair and prints the public
 * key.
 */
using System;
using System.IO;
using Obritix.Utility;
using Obritix.Utility.Encrypt;

class Program
{
    static void Main()
    {
        string local = Path.GetTempFileName();
        File.WriteAllText(local, "hello");

        IFileServerAccess netUseFSA = new NetUseFSA();
        Console.WriteLine("Connect: " + netUseFSA.Connect("localhost", "user", "pass"));
        netUseFSA.CreateDirectory("Portraits");
        // The remote path is relative to the connected share and uses a backslash between folder
        // and file.
        netUseFSA.UpLoadFile(@"Portraits\a.txt", local);
        foreach (string file in netUseFSA.GetFiles("Portraits"))
        {
            Console.WriteLine(file);
        }
        netUseFSA.DeleteDirectory("Portraits");
        Console.WriteLine("DisConnect: " + netUseFSA.DisConnect());

        RSAKeyPair pair = new RSAKeyPair();
        // The key files are named after the temp file, so they sit beside it.
        pair.GenAndSave(local + ".private", local + ".public");
        Console.WriteLine("Public key: " + pair.ReadPublicKey(local + ".public"));
    }
}
