/*
 * Checks whether a directory exists: each string overload wraps the path in a DirectoryInfo, whose
 * FullName (the path resolved to absolute form) is passed to Directory.Exists.
 */
using System.IO;
using Telerik.JustMock;

namespace JustMockTestProject4
{
  [MockClass]
  public static class FileManager
  {
    #region DirectoryExists
    public static bool DirectoryExistsPublic(string directory)
    {
      return DirectoryExistsPublic(new DirectoryInfo(directory));
    }

    public static bool DirectoryExistsPublic(DirectoryInfo directory)
    {
      return Directory.Exists(directory.FullName);
    }

    public static bool DirectoryExistsPrivate(string directory)
    {
      return DirectoryExistsPrivate(new DirectoryInfo(directory));
    }

    /// <summary>
    /// Outside callers reach this only through the public string overload above.
    /// </summary>
    private static bool DirectoryExistsPrivate(DirectoryInfo directory)
    {
      return Directory.Exists(directory.FullName);
    }
    #endregion DirectoryExists

  }
}
