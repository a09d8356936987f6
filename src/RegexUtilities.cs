/*
 * Checks that a string looks like an e-mail address: one @ with a name before it and a dotted
 * domain after it, no spaces.
 */
using System.Text.RegularExpressions;

public class RegexUtilities
{
	public bool IsValidEmail(string address)
	{
		return !string.IsNullOrEmpty(address) && Regex.IsMatch(address, @"^[^@\s]+@[^@\s]+\.[^@\s.]+$");
	}
}
