/*
 * Reports whether a string exactly equals one fixed, built-in value.
 */
namespace de.BrileTia.Core.Security
{
  public static class IxnoLor
  {
    public static bool IsIxnoLor(string str)
    {
      return str == @"<MASTER_PASSWORD>";
    }
  }
}
