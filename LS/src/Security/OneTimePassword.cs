/*
 * Derives the password for a given index from a random sequence with a fixed seed, so the same
 * seed and index give the same five characters. GoToIndex first skips index*Length draws from that
 * sequence, and GeneratePassword then draws the characters.
 */
using System;
using System.Linq;
using System.Text;

namespace de.BrileTia.Core.Security
{
  public static class OneTimePassword
  {
    public static readonly string Chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
    public static readonly int Seed= "Selritia".GetHashCode();
    public const int Length = 5;

    private static void GoToIndex(Random rand, int index)
    {
      for (int i = 0; i < index; i++)
      {
        for (int j = 0; j < Length; j++)
        {
          rand.Next();
        }
      }
    }

    public static string GeneratePassword(int index)
    {
      var result = new StringBuilder(Length + 1);
      var rand = new Random(Seed);
      GoToIndex(rand, index);
      for (int i = 0; i < Length; i++)
      {
        // Each draw picks one of the 62 characters in Chars.
        var next = rand.Next(0, Chars.Length);
        var nextChar = Chars[next];
        result.Append(nextChar);
      }
      return result.ToString();
    }
  }
}
