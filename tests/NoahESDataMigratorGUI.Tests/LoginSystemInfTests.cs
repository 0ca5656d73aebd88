using System.IO;
using System.Xml.Serialization;
using NoahESDataMigratorGUI.ViewModels;
using NoahSystemCS_SharedLib;
using Xunit;

namespace NoahESDataMigratorGUI.Tests
{
    public class LoginSystemInfTests
    {
        [Fact]
        public void MadeFromTheLoginSystemAndSerializedItKeepsEveryValue()
        {
            // Every field gets a value other than its default: true, 1, 2, ... or "value 1", ...
            var source = new Noah4LoginSystemInf();
            var number = 0;
            foreach (var field in typeof(Noah4LoginSystemInf).GetFields())
            {
                number++;
                field.SetValue(source, field.FieldType == typeof(bool) ? true : field.FieldType == typeof(int) ? (object)number : "value " + number);
            }

            var serializer = new XmlSerializer(typeof(LoginSystemInf));
            var writer = new StringWriter();
            serializer.Serialize(writer, new LoginSystemInf(source));
            var copy = (LoginSystemInf)serializer.Deserialize(new StringReader(writer.ToString()));

            foreach (var field in typeof(Noah4LoginSystemInf).GetFields())
            {
                Assert.Equal(field.GetValue(source), typeof(LoginSystemInf).GetField(field.Name).GetValue(copy));
            }
        }
    }
}
