/*
 * Round-trips a song file and a short XML string through each encryption option the tests name.
 * Each check also shows that the plaintext no longer appears in the cipher, and that the wrong
 * password does not give the text back.
 */
using System;
using System.IO;
using Xunit;
using ZenraTra.Encryption;

namespace ChordEdit.Tests
{
	public class EncryptionTests
	{
		[Fact]
		public void ZipEncrypterRestoresFileOnlyWithItsPassword()
		{
			string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
			string sfn = Path.Combine(dir, "song.chl");
			// The long run of one character gives the zipped option input it can compress, besides
			// the readable lyrics.
			string sText = "{title: Test}\n[C]Row, row, [G]row your boat\n" + new string('x', 3000);
			File.WriteAllText(sfn, sText);

			foreach (var eopt in new[] { ZipEncrypter.EOptions.Encrypted, ZipEncrypter.EOptions.ZippedEncrypted }) {
				string sfnEnc = Path.Combine(dir, eopt + ".enc");
				ZipEncrypter.ZipEncryptFile(eopt, true, sfn, sfnEnc, "secret1");
				// ZipEncrypter writes under a name with an extension added for the option, so this
				// name is the one to read back.
				sfnEnc = ZipEncrypter.AddSpecialExtension(sfnEnc, eopt);
				Assert.DoesNotContain("Row, row", File.ReadAllText(sfnEnc));

				string sfnBack = Path.Combine(dir, eopt + ".back");
				ZipEncrypter.UnzipUnencryptFile(eopt, false, sfnEnc, sfnBack, "secret1");
				Assert.Equal(sText, File.ReadAllText(sfnBack));

				// A wrong password must fail by throwing, for both options.
				Assert.ThrowsAny<Exception>(() => ZipEncrypter.UnzipUnencryptFile(eopt, false, sfnEnc, sfnBack, "wrong22"));
			}
		}

		[Fact]
		public void EncryptorRestoresTextOnlyWithItsPassword()
		{
			string sText = "<?xml version=\"1.0\"?><Settings>chords</Settings>";
			foreach (var et in new[] { Encryptor.EType.RijndaelCompressed, Encryptor.EType.Rijndael, Encryptor.EType.AES }) {
				string sCipher = new Encryptor(et, "secret1").Encrypt(sText);
				Assert.DoesNotContain("chords", sCipher);
				Assert.Equal(sText, new Encryptor(et, "secret1").Decrypt(sCipher));
				// automatic detection finds the cipher, and finds nothing under a wrong password
				Assert.Equal(sText, new Encryptor(Encryptor.EType.Automatic, "secret1").Decrypt(sCipher, "<?xml"));
				// In automatic mode a wrong password gives null instead of throwing; "<?xml" is
				// the text the decrypted result must start with.
				Assert.Null(new Encryptor(Encryptor.EType.Automatic, "wrong22").Decrypt(sCipher, "<?xml"));
			}
		}
	}
}
