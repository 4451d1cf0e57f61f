/*
 * Returns the MD5 digest of a string's UTF-8 bytes as lowercase hexadecimal text.
 */
using System;
using UnityEngine;

[NotConverted]
public static class MD5Wrapper
{
    public static string Md5Sum(string strToEncrypt)
    {
        System.Text.UTF8Encoding ue = new System.Text.UTF8Encoding();
        byte[] bytes = ue.GetBytes(strToEncrypt);


        // hash bytes
        System.Security.Cryptography.MD5CryptoServiceProvider md5 =
            new System.Security.Cryptography.MD5CryptoServiceProvider();
        byte[] hashBytes = md5.ComputeHash(bytes);


        // Convert the hash bytes to a string (base 16)

        string hashString = "";

        for (int i = 0; i < hashBytes.Length; i++)
        {
            // Each byte is padded to two digits: 10 becomes "a" and then "0a", so 16 bytes give 32
            // characters.
            hashString += Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
        }

        return hashString.PadLeft(32, '0');
        
    }
}
