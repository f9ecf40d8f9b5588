/*
 * Writes a two-field object to an encrypted file under one key and reads it back. It then checks
 * that the file's bytes hold neither the field values nor the type name, and that another key
 * cannot read it.
 */
using System.Text;
using Xunit;

public class EncriptionTests
{
    public class Connection
    {
        public string Server = "";
        public string Password = "";
    }

    [Fact]
    public void TheFileReadsBackOnlyWithItsKeyAndHoldsNothingInClear()
    {
        var path = Path.GetTempFileName();
        Encription.CreateEncriptFile(path, new Connection { Server = "db-server", Password = "secret-pass" }, typeof(Connection), 123456);

        var read = (Connection)Encription.CreateDecriptFile(path, typeof(Connection), 123456);
        Assert.Equal(("db-server", "secret-pass"), (read.Server, read.Password));
        // Latin-1 maps every byte to one character, so any byte sequence can be searched as text.
        var file = File.ReadAllText(path, Encoding.Latin1);
        Assert.DoesNotContain("db-server", file);
        Assert.DoesNotContain("secret-pass", file);
        Assert.DoesNotContain("Connection", file);
        // ThrowsAny, since a wrong key can fail either as a padding error or as XML that does not
        // parse.
        Assert.ThrowsAny<Exception>(() => Encription.CreateDecriptFile(path, typeof(Connection), 654321));
        File.Delete(path);
    }
}
