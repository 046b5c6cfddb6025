// The console host that stands in for the phone (see the README):
//   Host ZenleRia                  starts the price checker and takes the user's input line by line;
//   Host SimpleSample <address>    prints the chart drawn from the CSAT web service at that address.
using System;

namespace Host
{
    static class Program
    {
        static void Main(string[] args)
        {
            var phone = new Phone();
            if (args.Length > 1 && args[0] == "SimpleSample")
            {
                SimpleSample.WebClient.BaseAddress = args[1];
                phone.Start(() => new SimpleSample.App());
                Console.WriteLine(phone.Chart());
                return;
            }

            phone.Start(() => new ZenleRia.App());
            Console.WriteLine(phone.Screen());
            for (string line; (line = Console.ReadLine()) != null;)
            {
                phone.Input(line);
                Console.WriteLine(phone.Screen());
            }
        }
    }
}
