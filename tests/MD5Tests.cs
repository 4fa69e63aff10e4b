/*
 * Compares MD5.GenerateDigest with published MD5 test vectors and with the framework's MD5, both
 * as lowercase hex of the UTF-8 bytes.
 */
using System;
using System.Text;
using ESRI.ArcGIS.MetadataTranslator;
using Xunit;

public class MD5Tests
{
    /// <summary>
    /// Reference digest in the format GenerateDigest is expected to return: UTF-8 bytes, framework
    /// MD5, lowercase hex.
    /// </summary>
    private static string Framework(string input)
    {
        return Convert.ToHexString(System.Security.Cryptography.MD5.HashData(Encoding.UTF8.GetBytes(input))).ToLowerInvariant();
    }

    [Fact]
    public void DigestsMatchKnownVectors()
    {
        Assert.Equal("d41d8cd98f00b204e9800998ecf8427e", MD5.GenerateDigest(""));
        Assert.Equal("900150983cd24fb0d6963f7d28e17f72", MD5.GenerateDigest("abc"));
        Assert.Equal("9e107d9d372bb6826bd81d3542a419d6", MD5.GenerateDigest("The quick brown fox jumps over the lazy dog"));
        // Non-ASCII input checks that characters are hashed as UTF-8 bytes.
        Assert.Equal(Framework("naïve café"), MD5.GenerateDigest("naïve café"));
    }

    /// <summary>
    /// In MD5, 55 bytes is the longest input whose 0x80 byte and 8-byte length still fit one
    /// 64-byte block; 56 forces a second block, 64 fills a block exactly and 120 sits just short of
    /// two.
    /// </summary>
    [Theory]
    [InlineData(55)]
    [InlineData(56)]
    [InlineData(64)]
    [InlineData(120)]
    public void PaddingAtBlockEdgesMatchesTheFramework(int length)
    {
        string input = new string('a', length);
        Assert.Equal(Framework(input), MD5.GenerateDigest(input));
    }
}
