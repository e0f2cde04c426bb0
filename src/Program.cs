using System;
using System.IO;
using Newtonsoft.Json.Linq;

namespace SVMReportingTool
{
    /// <summary>
    /// Reads what the service returned, an object whose property names are the partition keys, each
    /// with the array of product items read under it, and writes one report line per item.
    /// </summary>
    public class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: SVMReportingTool products.json");
                return 1;
            }
            try
            {
                foreach (var partition in JObject.Parse(File.ReadAllText(args[0])).Properties())
                {
                    foreach (var item in partition.Value)
                    {
                        var product = new Product();
                        product.Init(partition.Name, item);
                        Console.WriteLine(product.ToString());
                    }
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e.Message);
                return 1;
            }
            return 0;
        }
    }
}
