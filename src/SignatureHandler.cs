/*
 * Signs text with an RSA key kept in a named key container, checks such signatures, and produces
 * random alphanumeric keys. Execute sets the container name, hashes the message's UTF-8 bytes with
 * SHA-256, signs that hash, and then verifies it against the signature. Signing and verifying both
 * open the container by ContainerName, so they load the same key pair, and Execute must set the
 * name before either is used.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class SignatureHandler
{
    public static string hash;
    /// <summary>
    /// Shared by signing and verifying, which both look up the key pair by this name, so a
    /// signature checks out only when both run with the same value.
    /// </summary>
    public static string ContainerName
    {
        get;
        private set;
    }

    private static RandomNumberGenerator random = RandomNumberGenerator.Create();

    public static byte[] SignMessage(string message, out byte[] hashValue)
    {
        using (SHA256 sha256Hash = SHA256.Create())
        {
            //Hashing the string using SHA256
            hashValue = sha256Hash.ComputeHash(Encoding.UTF8.GetBytes(message));

            //Assigning the key within the object, using the PKCS1SignatureFormatter to assign keys to the singature

            CspParameters cspParams = new CspParameters()
            {
                KeyContainerName = ContainerName
            };

            RSAPKCS1SignatureFormatter rsaFormatter = new RSAPKCS1SignatureFormatter(new RSACryptoServiceProvider(cspParams));
            //Telling this particular object that it's going to be using the hash algorithm SHA256
            rsaFormatter.SetHashAlgorithm(nameof(SHA256));

            return rsaFormatter.CreateSignature(hashValue);
        }
    }

    /// <summary>
    /// Takes the SHA-256 hash rather than the message, so a caller checking received text must
    /// first hash it the same way SignMessage does.
    /// </summary>
    public static bool VerifySignedMessage(byte[] hash, byte[] signature)
    {
        CspParameters cspParams = new CspParameters();

        cspParams.KeyContainerName = ContainerName;

        using (RSACryptoServiceProvider rsaProvider = new RSACryptoServiceProvider(cspParams))
        {
            RSAPKCS1SignatureDeformatter rsaDeformatter = new RSAPKCS1SignatureDeformatter(rsaProvider);
            rsaDeformatter.SetHashAlgorithm(nameof(SHA256));

            //Verify if comming hash and hash generated from payload are same

            return rsaDeformatter.VerifySignature(hash, signature);
        }
    }



    public static void Execute(string message)
    {
        ContainerName = "KeyContainer";
        byte[] signature, hashValue;

        signature = SignMessage(message, out hashValue);

        Debug.Log("Signature value => " + Encoding.UTF8.GetString(signature));

        if (VerifySignedMessage(hashValue, signature))
        {
            Debug.Log("Message '" + message + "' is valid");
        }
        else
        {
            Debug.Log("Message '" + message + "' is not valid");
        }
    }

    public static string GetHash()
    {
        return hash;
    }

    /// <summary>
    /// Builds a 20-character key: each of the 20 copies of the 62-character alphabet yields one
    /// character, at an index chosen by NextIndex.
    /// </summary>
    public static string GenerateRandomkey()
    {
        return new string(Enumerable.Repeat("ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789abcdefghijklmnopqrstuvwxyz", 20)
         .Select(s => s[NextIndex(s.Length)]).ToArray());
    }

    private static int NextIndex(int max)
    {
        byte[] bytes = new byte[4];
        random.GetBytes(bytes);
        // Reduces a random 32-bit value into 0..max-1; with max 62, a draw of 125 gives index 1.
        return (int)(BitConverter.ToUInt32(bytes, 0) % (uint)max);
    }
}
