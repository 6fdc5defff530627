/*
 * Each test writes an address book into a fresh temporary xml folder, runs the built program with
 * dotnet from a sibling run folder, and checks its exit code, standard output and output.xml. Run
 * returns the xml folder so a test can inspect what was written. The cases cover a normal book, an
 * empty one and one carrying a DOCTYPE.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace ContactListTests
{
	/// <summary>
	/// Runs the contact list program as a user does: from a working folder whose
	/// ../xml/contact.xml it reads and whose ../xml/output.xml it writes.
	/// </summary>
	public class ContactListTests
	{
		/// <summary>
		/// Blocks until the child exits; output holds all of standard output, while standard error
		/// is read only to be discarded.
		/// </summary>
		private static (int exitCode, string output, string xmlFolder) Run(string input)
		{
			string root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			// run and xml are siblings under one random root, so ../xml seen from the working
			// folder is xmlFolder and no two runs share files.
			string workFolder = Path.Combine(root, "run");
			string xmlFolder = Path.Combine(root, "xml");
			Directory.CreateDirectory(workFolder);
			Directory.CreateDirectory(xmlFolder);
			File.WriteAllText(Path.Combine(xmlFolder, "contact.xml"), input);

			ProcessStartInfo start = new ProcessStartInfo("dotnet");
			start.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "ContactListManagementSystem.dll"));
			start.WorkingDirectory = workFolder;
			start.RedirectStandardOutput = true;
			start.RedirectStandardError = true;
			using Process process = Process.Start(start);
			string output = process.StandardOutput.ReadToEnd();
			// Reading standard error to its end keeps that redirected pipe drained so the child is
			// not held up writing to it.
			process.StandardError.ReadToEnd();
			process.WaitForExit();
			return (process.ExitCode, output, xmlFolder);
		}

		[Fact]
		public void PrintsTheFirstContactAndWritesThemAll()
		{
			var (exitCode, output, xmlFolder) = Run(
				"<addressBook>" +
				"<contact><name>Ada Lovelace</name><email>ada@example.com</email></contact>" +
				"<contact><name>Alan Turing</name><email>alan@example.com</email></contact>" +
				"</addressBook>");

			Assert.Equal(0, exitCode);
			Assert.Contains("loaded the xml successfull", output);
			Assert.Contains("name: Ada Lovelace", output);
			Assert.Contains("email: ada@example.com", output);
			Assert.DoesNotContain("Alan Turing", output);

			string written = File.ReadAllText(Path.Combine(xmlFolder, "output.xml"));
			int first = written.IndexOf("<name>Ada Lovelace</name>");
			int second = written.IndexOf("<name>Alan Turing</name>");
			// Both names must appear with Ada first, so input order is kept; the written text
			// serves as the failure message.
			Assert.True(first >= 0 && second > first, written);
			Assert.Contains("<email>alan@example.com</email>", written);
		}

		[Fact]
		public void AnEmptyAddressBookPrintsNoContactButIsStillWritten()
		{
			var (exitCode, output, xmlFolder) = Run("<addressBook />");

			Assert.Equal(0, exitCode);
			Assert.Contains("loaded the xml successfull", output);
			Assert.DoesNotContain("name:", output);
			Assert.True(File.Exists(Path.Combine(xmlFolder, "output.xml")));
		}

		[Fact]
		public void AnInputWithADoctypeIsRefused()
		{
			var (exitCode, output, xmlFolder) = Run(
				"<!DOCTYPE addressBook [<!ENTITY who \"Ada Lovelace\">]>" +
				"<addressBook><contact><name>&who;</name><email>ada@example.com</email></contact></addressBook>");

			// A DOCTYPE declaring an internal entity must make the program fail before it prints a
			// contact or creates output.xml.
			Assert.NotEqual(0, exitCode);
			Assert.DoesNotContain("name:", output);
			Assert.False(File.Exists(Path.Combine(xmlFolder, "output.xml")));
		}
	}
}
