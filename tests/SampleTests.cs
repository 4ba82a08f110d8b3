/*
 * Checks two samples: Mock.Create returns an object without running its constructor, and
 * FileManager's public and private checks agree on an existing and a missing folder.
 */
using System;
using System.IO;
using JustMockTestProject4;
using NUnit.Framework;
using Telerik.JustMock;

namespace Telerik.CodeWeaver.Hook.Tests
{
	public class SampleTests
	{
		public class Marked
		{
			public string Mark;

			public Marked()
			{
				Mark = "constructed";
			}
		}

		[Test]
		public void MockCreateBuildsATWithoutRunningItsConstructor()
		{
			var marked = Mock.Create<Marked>();

			Assert.IsInstanceOf<Marked>(marked);
			Assert.IsNull(marked.Mark);
		}

		[Test]
		public void FileManagerTellsAnExistingFolderFromAMissingOne()
		{
			var existing = Path.GetTempPath();
			// A fresh GUID under the temp folder yields a path that almost surely does not exist.
			var missing = Path.Combine(existing, Guid.NewGuid().ToString("N"));

			Assert.IsTrue(FileManager.DirectoryExistsPublic(existing));
			Assert.IsFalse(FileManager.DirectoryExistsPublic(missing));
			Assert.IsTrue(FileManager.DirectoryExistsPrivate(existing));
			Assert.IsFalse(FileManager.DirectoryExistsPrivate(missing));
		}
	}
}
