/*
 * Checks that EncDec returns a Japanese string only with its own password and throws a
 * CryptographicException with another.
 */
using System.Security.Cryptography;
using Xunit;

public class EncDecTests
{
	[Fact]
	public void AStringComesBackOnlyWithTheSamePassword()
	{
		string secret = EncDec.EncryptString("消しゴム 1234", "password");
		Assert.NotEqual("消しゴム 1234", secret);
		Assert.Equal("消しゴム 1234", EncDec.DecryptString(secret, "password"));
		Assert.ThrowsAny<CryptographicException>(() => EncDec.DecryptString(secret, "another"));
	}
}
