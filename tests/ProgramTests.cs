/*
 * Tests the report tool end to end: each test writes JSON to a temporary file, points console
 * output and error at string writers, calls Main with that path, and compares the exit code and
 * captured text. Item builds one product object in single-quoted JSON.
 */
using System;
using System.IO;
using Xunit;

namespace SVMReportingTool.Tests
{
    public class ProgramTests
    {
        static string Item(string id, string hosts)
        {
            // The host count is spliced in raw, so callers pass 5 for a number or '6' for a
            // string.
            return "{'direct_download':'dl','num_eol':1,'num_hosts':" + hosts + ",'num_insecure':2," +
                "'num_installations':3,'num_patched':4,'product_id':'" + id + "','product_name':'pn'," +
                "'soft_type':'st','secure_version':'sv','vendor_name':'vn','vuln_criticality':'vc'," +
                "'vuln_cvss3_score':'c3','vuln_cvss_score':'cs','vuln_cvss_score_all':'ca'," +
                "'vuln_threat_score':'ts','vuln_id':'vi','vuln_title':'vt'}";
        }

        static (int, string, string) Run(string json)
        {
            var file = Path.GetTempFileName();
            File.WriteAllText(file, json);
            var output = new StringWriter();
            var error = new StringWriter();
            Console.SetOut(output);
            Console.SetError(error);
            var code = Program.Main(new[] { file });
            return (code, output.ToString(), error.ToString());
        }

        [Fact]
        public void WritesOneLinePerItemInFileOrder()
        {
            // The second item gives its host count as a string, and the third puts commas and
            // quotes into its name and title.
            var (code, output, error) = Run("{'us-east':[" + Item("p2", "5") + "," + Item("p1", "'6'") +
                "],'eu-west':[" + Item("p3", "7").Replace("'pn'", "'Viewer, Pro'")
                .Replace("'vt'", "'A \"B\", C'") + "]}");

            Assert.Equal(0, code);
            Assert.Equal("", error);
            // Expected lines keep file order, leave the field after the product id empty, and
            // quote fields holding commas, doubling inner quotes.
            Assert.Equal(
                "us-east,dl,1,5,2,3,4,p2,,pn,st,sv,vn,vc,c3,cs,ca,ts,vi,vt\n" +
                "us-east,dl,1,6,2,3,4,p1,,pn,st,sv,vn,vc,c3,cs,ca,ts,vi,vt\n" +
                "eu-west,dl,1,7,2,3,4,p3,,\"Viewer, Pro\",st,sv,vn,vc,c3,cs,ca,ts,vi,\"A \"\"B\"\", C\"\n",
                output);
        }

        [Fact]
        public void EmptyCountFailsWithTheMessage()
        {
            // An empty host count makes the run fail, with nothing printed to output.
            var (code, output, error) = Run("{'eu-west':[" + Item("p1", "''") + "]}");

            Assert.Equal(1, code);
            Assert.Equal("", output);
            Assert.Equal("The input string '' was not in a correct format.\n", error);
        }
    }
}
