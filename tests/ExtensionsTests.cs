/*
 * Xunit tests for the extension methods: reflection lookups and cloning, saving files and loading
 * XML, serialization, byte and stream conversion, protection and hashing, Base64, collection
 * helpers, comparisons, object conversion and switching, generated filler text, string helpers,
 * argument guards and lookups. Sample is the shared fixture; it has one property, field, event and
 * method for the reflection checks and a Description attribute to find. The file tests work under
 * fresh GUID folders and delete them in finally, so runs neither collide nor leave files behind.
 * Most tests pair the normal result with the edge case the helper is expected to reject.
 */
using Groundwork.Core;
using Groundwork.Extensions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using Xunit;

namespace Groundwork.Tests
{
    /// <summary>
    /// Description is the attribute that HasAttribute and GetAttributes find; Name and Count also
    /// carry data through the XML round trip.
    /// </summary>
    [Serializable, Description("sample")]
    public class Sample
    {
        public string Name { get; set; }
        public int Count { get; set; }
        /// <summary>
        /// Tags is a field rather than a property, giving HasField a target and letting the clone
        /// test check that a nested list is copied.
        /// </summary>
        public List<string> Tags = new List<string>();
        public event EventHandler Changed;
        /// <summary>
        /// Touch gives HasMethod a target and is the only place Changed is raised.
        /// </summary>
        public void Touch() { Changed?.Invoke(this, EventArgs.Empty); }
    }

    public class ExtensionsTests
    {
        [Fact]
        public void ReflectionAndClone()
        {
            var sample = new Sample { Name = "a", Count = 2 };
            sample.Tags.Add("t");
            Assert.True(sample.HasProperty("Name") && sample.HasMethod("Touch") && sample.HasEvent("Changed") && sample.HasField("Tags"));
            Assert.False(sample.HasProperty("Missing") || sample.HasMethod("Missing") || sample.HasEvent("Missing") || sample.HasField("Missing"));
            Assert.True(sample.HasAttribute<DescriptionAttribute>());
            Assert.False(sample.HasAttribute<ObsoleteAttribute>());
            Assert.Equal("sample", sample.GetAttributes<DescriptionAttribute>().Single().Description);

            var clone = sample.Clone<Sample>();
            Assert.NotSame(sample, clone);
            // A different Tags list shows the clone is deep: the nested list is copied, not
            // shared.
            Assert.NotSame(sample.Tags, clone.Tags);
            Assert.Equal(new[] { "a", "t" }, new[] { clone.Name, clone.Tags[0] });
            // Cloning null gives null rather than throwing.
            Assert.Null(((object)null).Clone<Sample>());
        }

        [Fact]
        public void FilesAreSavedOnceAndReadAsXml()
        {
            var root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            var folder = Path.Combine(root, "s", "t");
            try
            {
                "<a><b>1</b></a>".SaveToFile(folder, "f.xml");
                // SaveToFile created the missing "s" and "t" folders before writing.
                var file = Path.Combine(folder, "f.xml");
                Assert.Equal("<a><b>1</b></a>", File.ReadAllText(file));
                // Saving to a file that already exists throws IOException instead of overwriting
                // it.
                Assert.Throws<IOException>(() => "again".SaveToFile(folder, "f.xml"));
                Assert.Equal(folder + Path.DirectorySeparatorChar, folder.BuildPath());

                Assert.Equal("1", file.XDocumentFromFile().Root.Element("b").Value);
                Assert.Equal("1", file.XmlDocumentFromFile().SelectSingleNode("/a/b").InnerText);
                // A missing file is reported as ArgumentNullException, not as a file-not-found
                // error.
                Assert.Throws<ArgumentNullException>(() => Path.Combine(folder, "none.xml").XDocumentFromFile());
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }

        [Fact]
        public void RelativeAndLockedFiles()
        {
            // A bare folder name resolves against the working directory, so this checks that
            // relative paths work both for saving and for loading.
            var folder = Guid.NewGuid().ToString("N");
            var file = Path.Combine(folder, "f.xml");
            try
            {
                "<r/>".SaveToFile(folder, "f.xml");
                Assert.Equal("r", file.XDocumentFromFile().Root.Name.LocalName);
                // FileShare.None holds the file exclusively, so the loader's IOException is
                // expected to reach the caller.
                using (new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.None))
                {
                    Assert.Throws<IOException>(() => file.XmlDocumentFromFile());
                }
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void XmlParsesAndSerializes()
        {
            Assert.Equal("b", "<a><b/></a>".ToXDocument().Root.Elements().Single().Name.LocalName);
            Assert.Equal("b", "<a><b/></a>".ToXmlDocument().DocumentElement.FirstChild.Name);
            // Empty text throws ArgumentNullException before any parsing.
            Assert.Throws<ArgumentNullException>(() => "".ToXDocument());

            var xml = new Sample { Name = "n", Count = 3 }.XmlSerialize();
            // The serializer writes a utf-8 declaration into the XML text.
            Assert.Contains("encoding=\"utf-8\"", xml);
            var back = xml.XmlDeserialize<Sample>();
            Assert.Equal("n", back.Name);
            Assert.Equal(3, back.Count);
            // Malformed XML gives null instead of an exception.
            Assert.Null("<not-xml".XmlDeserialize<Sample>());
        }

        [Fact]
        public void BytesAndStreams()
        {
            // The accented character needs more than one byte, so the round trip only succeeds if
            // both directions use the same encoding.
            Assert.Equal("h\u00e9llo", "h\u00e9llo".ToByteArray().AsString());
            Assert.Equal("abc", Streams.ToString("abc".ToByteArray().AsStream()));

            var stream = "h\u00e9llo".ToStream();
            Assert.Equal("h\u00e9llo", Streams.ToString(stream));
            // ReadToEnd still gets every byte after Streams.ToString has read the same stream, and
            // Position is back at 0 afterwards, so the helpers leave the stream at its start for
            // the next reader.
            Assert.Equal("h\u00e9llo".ToByteArray(), Strings.ReadToEnd(stream));
            Assert.Equal(0, stream.Position);
            Assert.Equal("h\u00e9llo", new StreamReader(stream).ReadToEnd());

            // A 10,000-character string checks that reading is not cut short after a single read.
            var big = new string('x', 10000);
            Assert.Equal(big, Streams.ToString(big.ToStream()));
        }

        [Fact]
        public void ProtectionAndHashes()
        {
            // The same salt must be given to UnProtect; the protected bytes differ from the plain
            // ones.
            var protectedBytes = "secret".Protect("salt");
            Assert.NotEqual("secret".ToByteArray(), protectedBytes);
            Assert.Equal("secret", protectedBytes.UnProtect("salt"));
            // AsProtected and UnProtect without a salt form a matching pair.
            Assert.Equal("secret", "secret".ToByteArray().AsProtected().UnProtect());
            Assert.Throws<ArgumentNullException>(() => "".Protect());

            // Digests are expected as uppercase hex with no separators.
            Assert.Equal("A9993E364706816ABA3E25717850C26C9CD0D89D", "abc".ToSha1());
            Assert.Equal("900150983CD24FB0D6963F7D28E17F72", "abc".ToMd5());
            Assert.Equal("BA7816BF8F01CFEA414140DE5DAE2223B00361A396177A9CB410FF61F20015AD", "abc".ToSha256());
        }

        [Fact]
        public void Base64()
        {
            Assert.Equal("aGVsbG8=", "hello".EncodeToBase64());
            Assert.Equal("hello", "aGVsbG8=".DecodeFromBase64());
            Assert.Throws<ArgumentNullException>(() => "".EncodeToBase64());
            // Text with characters outside Base64 throws FormatException.
            Assert.Throws<FormatException>(() => "%%".DecodeFromBase64());
        }

        [Fact]
        public void CollectionsAddOnlyMissingValues()
        {
            var dictionary = new Dictionary<string, int> { { "a", 1 } };
            // An existing key keeps its first value, so "a" stays 1 and only "b" is added.
            dictionary.AddIfNotExists("a", 2);
            dictionary.AddIfNotExists("b", 3);
            Assert.Equal(new[] { 1, 3 }, dictionary.Values);

            IList<int> list = new List<int> { 1 };
            list.AddIfNotExists(1);
            list.AddIfNotExists(2);
            Assert.Equal(new[] { 1, 2 }, list);

            ICollection<int> collection = new HashSet<int> { 1 };
            collection.AddIfNotExists(1);
            collection.AddIfNotExists(2);
            Assert.Equal(2, collection.Count);

            var array = new object[] { 1 };
            // An array cannot grow, so a value already present returns the same array, while a new
            // value returns a longer copy.
            Assert.Same(array, array.AddIfNotExists(1));
            Assert.Equal(new object[] { 1, 2 }, array.AddIfNotExists(2));
        }

        [Fact]
        public void CollectionsSplitFindAndConvert()
        {
            var chunks = new List<int> { 1, 2, 3, 4, 5 }.Split(2);
            // Five items in chunks of two give 2, 2, 1, with the last chunk holding the remainder.
            Assert.Equal(new[] { 2, 2, 1 }, chunks.Select(c => c.Count));
            // A chunk size of zero throws ArgumentException even for an empty list.
            Assert.Throws<ArgumentException>(() => new List<int>().Split(0));

            Assert.True(new List<int> { 1, 2 }.ContainsAny(new List<int> { 2, 3 }));
            Assert.False(new List<int> { 1, 2 }.ContainsAny(new List<int> { 3 }));
            Assert.True(((ICollection<int>)new HashSet<int> { 1 }).ContainsAny(new HashSet<int> { 1 }));
            Assert.False(new[] { "a" }.ContainsAny<string>(new[] { "b" }));

            Assert.Equal(new[] { 1, 2 }, new List<int> { 1, 2 }.ToObservable());
            // The two-type form converts each element, here int to string.
            Assert.Equal(new[] { "1", "2" }, new List<int> { 1, 2 }.ToObservable<int, string>());
        }

        [Fact]
        public void ForEachHandsErrorsToTheHandlerOrRethrows()
        {
            var seen = new List<string>();
            var errors = new List<Exception>();
            Action<string> failOnB = v => { if (v == "b") throw new InvalidOperationException(); seen.Add(v); };

            "abc".ForEach(c => failOnB(c.ToString()), errors.Add);
            new List<string> { "a", "b" }.ForEach(failOnB, errors.Add);
            ((ICollection<string>)new HashSet<string> { "a", "b" }).ForEach(failOnB, errors.Add);
            new object[] { "1", null, "x" }.ForEach<int>(i => seen.Add(i.ToString()), errors.Add);

            // Trace: the string adds a and c, the list adds a, the set adds a and the array adds
            // 1; one error comes from each of the first three sources and one from the array, four
            // in all.
            Assert.Equal(new[] { "a", "c", "a", "a", "1" }, seen);
            Assert.Equal(4, errors.Count);
            // Without a handler, the action's exception is rethrown.
            Assert.Throws<InvalidOperationException>(() => new List<string> { "b" }.ForEach(failOnB, null));
            // An empty string throws ArgumentNullException before any action runs.
            Assert.Throws<ArgumentNullException>(() => "".ForEach(c => { }));
        }

        [Fact]
        public void NumbersCompare()
        {
            Assert.True(5.IsGreaterOrEqual(5) && 6.IsGreaterOrEqual(5));
            Assert.False(4.IsGreaterOrEqual(5) || "b".IsGreaterOrEqual("a"));
            Assert.True(5.IsLessOrEqual(5) && 4.5.IsLessOrEqual(5.0));
            Assert.False(6.IsLessOrEqual(5) || "a".IsLessOrEqual("b"));
            // IsBetween includes both ends, so 1 and 10 pass and 11 does not.
            Assert.True(1.IsBetween(1, 10) && 10.IsBetween(1, 10));
            Assert.False(11.IsBetween(1, 10));
        }

        [Fact]
        public void ObjectsInspectConvertAndSwitch()
        {
            Assert.True(3m.IsNumber());
            // Numeric text is not a number; only numeric types count.
            Assert.False("3".IsNumber());
            var fallback = new Sample();
            // A null value gives back the fallback instance itself.
            Assert.Same(fallback, ((object)null).Default(fallback));
            Assert.Null("text".Default(fallback));
            Assert.True(((object)null).IsNull());

            int number;
            Assert.True(Objects.TryConvert("12", out number));
            Assert.Equal(12, number);
            // Text that cannot be converted returns false instead of throwing.
            Assert.False(Objects.TryConvert("x", out number));

            var ran = new List<object>();
            "go".Switch(new Dictionary<string, Action<object[]>> { { "go", a => ran.AddRange(a) } }, 1, 2);
            "stop".Switch(new Dictionary<string, Action<object[]>> { { "go", a => ran.AddRange(a) } }, 3);
            // Only the matching key runs, and it receives the trailing arguments; "stop" matches
            // nothing and does nothing.
            Assert.Equal(new object[] { 1, 2 }, ran);
            var doubles = new Dictionary<int, Func<object[], int>> { { 1, a => (int)a[0] * 2 } };
            Assert.Equal(8, 1.Switch(doubles, 4));
            // With no matching key, the function form returns default(int), 0.
            Assert.Equal(0, 2.Switch(doubles, 4));
        }

        [Fact]
        public void LorumIpsumUsesTheEmbeddedWords()
        {
            var words = StaticUtility.GetEmbeddedData("LorumIpsum.txt", "Data").Split(';');
            // Paragraphs are expected to be separated by a blank line, and every word must come
            // from the embedded semicolon-separated list.
            var text = "".LorumIpsum(2, 4, 1, 2, 3);
            var paragraphs = text.Split(new[] { Environment.NewLine + Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
            var used = text.Split(new[] { ' ', '.', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal(3, paragraphs.Length);
            Assert.NotEmpty(used);
            Assert.All(used, w => Assert.Contains(w, words));
            // These arguments are expected to give exactly three words.
            Assert.Equal(3, "".LorumIpsum(3, 3, 1, 1, 1).Split(new[] { ' ', '.', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).Length);
        }

        [Fact]
        public void StringsCompareSplitAndFormat()
        {
            // Contains compares case-insensitively, so "ALPHA" matches "Alpha".
            Assert.True(new[] { "Alpha", "beta" }.Contains("ALPHA"));
            Assert.False(new[] { "Alpha" }.Contains("gamma"));
            Assert.Equal(new List<string> { "a", "b" }, new[] { "a", "b" }.ToList());
            // The delimiter follows every item, the last one included.
            Assert.Equal("a;b;", new List<string> { "a", "b" }.ToDelimitedString(";"));
            Assert.Equal("1-2", "{0}-{1}".Format(1, 2));
            // A null argument list returns the template unchanged.
            Assert.Equal("{0}", "{0}".Format(null));
            Assert.True("".IsNullOrEmpty() && ((string)null).IsNullOrEmpty());
            Assert.False("a".IsNullOrEmpty());
            Assert.True("Abc".IsSame("aBC"));
            Assert.False("Abc".IsSame("abd"));

            var dictionary = "a=1;b=2".ToDictionary<string, int>('=', ';');
            Assert.Equal(2, dictionary["b"]);
            // A key without a value gets default(int), 0, and the trailing empty entry adds no
            // key.
            Assert.Equal(new[] { 1, 0 }, "a=1;b;".ToDictionary<string, int>('=', ';').Values);
            // Empty entries between separators are skipped.
            Assert.Equal(new[] { 1, 2, 3 }, "1,2,,3".ToList<int>(','));
        }

        [Fact]
        public void GuardsThrowOnlyOutsideTheirRule()
        {
            // ThrowIfNull throws exactly ArgumentException, since Assert.Throws does not accept
            // subtypes.
            Assert.Throws<ArgumentException>(() => ((object)null).ThrowIfNull("x"));
            new object().ThrowIfNull();
            Assert.Throws<ArgumentNullException>(() => "".ThrowIfNullOrEmpty());
            "a".ThrowIfNullOrEmpty();
            Assert.Throws<ArgumentNullException>(() => ((string[])null).ThrowIfNullOrEmpty());
            Assert.Throws<ArgumentNullException>(() => new string[0].ThrowIfNullOrEmpty());
            new[] { "a" }.ThrowIfNullOrEmpty();

            // The length bounds are inclusive: length 3 passes ThrowIfGreaterThan(3),
            // ThrowIfLessThan(3) and the range 3 to 3.
            Assert.Throws<ArgumentOutOfRangeException>(() => "abc".ThrowIfGreaterThan(2));
            "abc".ThrowIfGreaterThan(3);
            // A null string throws ArgumentNullException rather than a range error.
            Assert.Throws<ArgumentNullException>(() => ((string)null).ThrowIfGreaterThan(3));
            Assert.Throws<ArgumentOutOfRangeException>(() => "abc".ThrowIfLessThan(4));
            "abc".ThrowIfLessThan(3);
            Assert.Throws<ArgumentNullException>(() => ((string)null).ThrowIfLessThan(3));
            Assert.Throws<ArgumentOutOfRangeException>(() => "abc".ThrowIfNotInRange(4, 5));
            Assert.Throws<ArgumentOutOfRangeException>(() => "abc".ThrowIfNotInRange(1, 2));
            "abc".ThrowIfNotInRange(3, 3);
            Assert.Throws<ArgumentNullException>(() => ((string)null).ThrowIfNotInRange(1, 2));
        }

        [Fact]
        public void LookupsFindOrReportAbsence()
        {
            int found;
            Assert.True(new[] { 1, 2 }.TryGetValue(2, out found));
            Assert.Equal(2, found);
            Assert.False(new[] { 1 }.TryGetValue(3, out found));

            Assert.True(new ObservableCollection<int> { 1, 2 }.TryGetValue(1, out found));
            Assert.False(new ObservableCollection<int> { 1 }.TryGetValue(4, out found));

            string text;
            Assert.True(new[] { "a", "b" }.TryGetValue<string>("b", out text));
            Assert.Equal("b", text);
            Assert.False(new[] { "a" }.TryGetValue<string>("A", out text));
            // On a miss, the out value is reset to null.
            Assert.Null(text);
        }
    }
}
