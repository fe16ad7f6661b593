/*
 * Checks both validators against accepted inputs and against each refused character in turn.
 */
using IXVEVO.SupportFramework.Common.Security;
using Xunit;

namespace HPSAObjectMetrics.Tests
{
	public class FieldValidatorTests
	{
		[Fact]
		public void AcceptsPlainCommandsAndArguments()
		{
			Assert.True(FieldValidator.IsValidCommand(@"C:\Program Files (x86)\Velvito\app.exe"));
			Assert.True(FieldValidator.IsValidCommand("/usr/bin/touch"));
			Assert.True(FieldValidator.IsValidCommandLineArgs(""));
			// Quotes, spaces and parentheses pass in arguments; only IsValidCommand refuses the
			// double quote.
			Assert.True(FieldValidator.IsValidCommandLineArgs("\"C:\\My Files\\a.txt\" -x (1)"));
		}

		[Fact]
		public void RefusesEmptyCommandsAndShellCharacters()
		{
			Assert.False(FieldValidator.IsValidCommand(null));
			Assert.False(FieldValidator.IsValidCommand(""));
			// The command loop also covers the quote and NUL, and NUL is caught through
			// Path.GetInvalidPathChars.
			foreach (char c in "&|<>^;\"\r\n\0")
			{
				Assert.False(FieldValidator.IsValidCommand("app" + c + "x.exe"), "command with " + (int)c);
			}
			foreach (char c in "&|<>^;\r\n")
			{
				Assert.False(FieldValidator.IsValidCommandLineArgs("-a" + c + "b"), "arguments with " + (int)c);
			}
		}
	}
}
