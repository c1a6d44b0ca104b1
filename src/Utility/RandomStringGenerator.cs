using System;
using System.Linq;
using System.Text;

namespace FO.Utility
{
  public static class RandomStringGenerator
  {
    /// <summary>
    /// The alphabet has 33 characters and leaves out O and 0. Keep it non-empty, since every
    /// position picks one of these characters.
    /// </summary>
    private const string CHARS = "ABCDEFGHIJKLMNPRQSTUVXYZ123456789";

    /// <summary>
    /// Возвращает строку случайных символов (файлы) заданной длины.
    /// </summary>
    public static string Generate(int length)
    {
      Guid guid = Guid.NewGuid();
      // A new GUID hash seeds each call, so Random instances created within the same clock tick
      // still give different sequences.
      Random rnd = new Random(guid.GetHashCode());

      StringBuilder builder = new StringBuilder();

      for (int i = 0; i < length; i++)
      {
        int next = rnd.Next(CHARS.Length);
        builder.Append(CHARS[next]);
      }
      return builder.ToString();
    }

    /// <summary>
    /// Возвращает строку случайных символов(файлы) длины в заданном диапазоне.
    /// </summary>
    public static string Generate(int minLength, int maxLength)
    {
      Guid guid = Guid.NewGuid();
      Random rnd = new Random(guid.GetHashCode());

      // The upper bound is exclusive, so the length runs from minLength to maxLength - 1. When
      // minLength equals maxLength, the length is minLength.
      int length = rnd.Next(minLength, maxLength);
      return Generate(length);
    }
  }
}
