/*
 * Holds one product row of a vulnerability report and renders it as a line of comma-separated
 * values. Init fills the properties from a key and a dynamically typed item, parsing the five
 * counts as integers and keeping every other field as text. ToString then joins the values in a
 * fixed column order, sending free-text fields through Quote so that embedded commas, quotes and
 * line breaks stay inside one column. Until Init runs, the counts stay zero and the text fields
 * null.
 */
namespace SVMReportingTool
{
    class Product : Data
    {
        public string partiton_id { get; set; }

        public string direct_download { get; set; }

        public int num_eol { get; set; }

        public int num_hosts { get; set; }

        public int num_insecure { get; set; }

        public int num_installations { get; set; }

        public int num_patched { get; set; }

        public string product_id { get; set; }

        public string group_name { get; set; }

        public string product_name { get; set; }

        public string soft_type { get; set; }

        public string secure_version { get; set; }

        public string vendor_name { get; set; }

        public string vuln_criticality { get; set; }

        public string vuln_cvss3_score { get; set; }

        public string vuln_cvss_score { get; set; }

        /// <summary>
        /// Unlike the other two score fields, this one goes through Quote in ToString, so a value
        /// that holds commas still fills a single column.
        /// </summary>
        public string vuln_cvss_score_all { get; set; }

        public string vuln_threat_score { get; set; }

        public string vuln_id { get; set; }

        public string vuln_title { get; set; }

        /// <summary>
        /// Members of item are bound at run time, so a null member makes its ToString call throw.
        /// When that happens, the properties already assigned keep their new values.
        /// </summary>
        public void Init(string Key, dynamic item)
        {
            // Key is the only value not read from item, and it becomes the first column.
            partiton_id = Key;
            direct_download = item.direct_download.ToString();
            // int.Parse turns "12" into 12, but it throws on an empty string, on a decimal such as
            // "3.0", or on a value beyond the int range.
            num_eol = int.Parse(item.num_eol.ToString());
            num_hosts = int.Parse(item.num_hosts.ToString());
            num_insecure = int.Parse(item.num_insecure.ToString());
            num_installations = int.Parse(item.num_installations.ToString());
            num_patched = int.Parse(item.num_patched.ToString());
            // The remaining fields, the scores included, are stored as their text form without
            // parsing or checks.
            product_id = item.product_id.ToString();
            product_name = item.product_name.ToString();
            secure_version = item.secure_version.ToString();
            soft_type = item.soft_type.ToString();
            vendor_name = item.vendor_name.ToString();
            vuln_criticality = item.vuln_criticality.ToString();
            vuln_cvss3_score = item.vuln_cvss3_score.ToString();
            vuln_cvss_score = item.vuln_cvss_score.ToString();
            vuln_cvss_score_all = item.vuln_cvss_score_all.ToString();
            vuln_id = item.vuln_id.ToString();
            vuln_threat_score = item.vuln_threat_score.ToString();
            vuln_title = item.vuln_title.ToString();
        }

        /// <summary>
        /// The concatenation order fixes the column positions, so reordering it shifts every later
        /// column. Free-text values go through Quote. A null field such as group_name, which Init
        /// leaves unset, adds nothing between its commas.
        /// </summary>
        public override string ToString()
        {
            // Produces 20 fields joined by 19 commas, with no line terminator at the end.
            return
                partiton_id + "," +
                Quote(direct_download) + "," +
                num_eol.ToString() + "," +
                num_hosts.ToString() + "," +
                num_insecure.ToString() + "," +
                num_installations.ToString() + "," +
                num_patched.ToString() + "," +
                product_id + "," +
                group_name + "," +
                Quote(product_name) + "," +
                soft_type + "," +
                Quote(secure_version) + "," +
                Quote(vendor_name) + "," +
                vuln_criticality + "," +
                vuln_cvss3_score + "," +
                vuln_cvss_score + "," +
                Quote(vuln_cvss_score_all) + "," +
                vuln_threat_score + "," +
                Quote(vuln_id) + "," +
                Quote(vuln_title);
        }

        /// <summary>
        /// Encloses value in double quotes, doubling each quote inside, when it holds a comma, quote
        /// or line break; any other value, null too, is returned as it is.
        /// </summary>
        static string Quote(string value)
        {
            // For example, 5,6 comes back wrapped in quotes, a "b" becomes a ""b"" inside quotes,
            // and 7.5 is returned unchanged.
            return value == null || value.IndexOfAny(new[] { ',', '"', '\r', '\n' }) < 0 ?
                value : "\"" + value.Replace("\"", "\"\"") + "\"";
        }
    }
}
