/*
 * Shuffles a list in place by Fisher–Yates using cryptographic random bytes, then returns that
 * same list.
 */
using System.Collections.Generic;
using System.Security.Cryptography;

public static class LinqExtensions
{
    public static List<T> Shuffle<T>(this List<T> list)
    {
        using RNGCryptoServiceProvider provider = new RNGCryptoServiceProvider();
        int n = list.Count;
        while (n > 1)
        {
            byte[] box = new byte[1];
            // Bytes at or above n * (255 / n) are redrawn so box % n stays uniform; for n = 10,
            // only 0 to 249 pass.
            do provider.GetBytes(box);
            while (!(box[0] < n * (byte.MaxValue / n)));
            int k = (box[0] % n);
            n--;
            T value = list[k];
            list[k] = list[n];
            list[n] = value;
        }

        return list;
    }
  
}
