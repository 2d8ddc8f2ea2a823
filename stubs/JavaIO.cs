// Stand-in for Java's java.io.File: only its path.
namespace Java.IO
{
	public class File
	{
		public File(string path) { Path = path; }

		public string Path { get; }
	}
}
