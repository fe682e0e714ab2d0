// The phone's start: boots the app on the headless phone and reads the user's commands from stdin.
using System;
using Xamarin.Forms;

namespace Phone
{
    public static class Program
    {
        public static int Main()
        {
            Func<Application> createApp = null;
            createApp = () => new PHR_MVVM.App(new PhoneInitializer());
            if (createApp == null)
            {
                Console.WriteLine("[phone] the app is not in the build yet");
                return 1;
            }
            Xamarin.Essentials.PhoneActions.Recorded += entry => Console.WriteLine("[phone] " + entry);
            Run(() => Handset.Boot(createApp));
            var phone = Handset.Current;
            Console.WriteLine(phone.Screen());
            string line;
            while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            {
                Run(() => phone.Do(line));
                Console.WriteLine(phone.Screen());
            }
            return 0;
        }

        /// <summary>
        /// A failing step is printed and gives default, so the next command still runs, whereas on
        /// a device an unhandled exception ends the app.
        /// </summary>
        static T Run<T>(Func<T> step)
        {
            try
            {
                return step();
            }
            catch (PhoneException e)
            {
                Console.WriteLine("[phone] " + e.Message);
            }
            catch (Exception e)
            {
                Console.WriteLine("[phone] the app crashed: " + e);
            }
            return default;
        }
    }
}
