/*
 * Downloads a set of runtime libraries, a platform plugin and an executable from one base address
 * into a local BIBLIOTEKA folder, then optionally a sample data file. Libraries and the plugin are
 * fetched only when missing. Downloads run one after another on one WebClient, and any failed
 * download throws and ends the run, since nothing catches it.
 */
using System;
using System.IO;
using System.Net;

namespace Pobierator
{
    class Program
    {
        static void Main(string[] args)
        {
            // Each name serves both as the path under url and as the saved file name, so the list
            // must match the server layout.
            string[] pliki_dll = new string[] { "libgcc_s_dw2-1.dll", "libstdc++-6.dll", "libwinpthread-1.dll", "Qt5Core.dll", "Qt5Gui.dll", "Qt5Widgets.dll" };

            string url = "http://downloads.example/bibl/";
            string folderDocelowy = "BIBLIOTEKA/";

            WebClient downloadFile = new WebClient();

            Directory.CreateDirectory(folderDocelowy);

            // The plugin is checked and created inside its own platforms subfolder.
            if (!File.Exists(folderDocelowy + "platforms/qwindows.dll"))
            {
                Directory.CreateDirectory(folderDocelowy + "platforms");
                Console.WriteLine("Pobieranie pliku qwindows.dll");
                downloadFile.DownloadFile(url + "platforms/qwindows.dll", folderDocelowy + "platforms/qwindows.dll");
                Console.WriteLine("Pobrano qwindows.dll\n");

            }

            foreach (string plik in pliki_dll)
            {
                if (!File.Exists(folderDocelowy + plik))
                {
                    Console.WriteLine("Pobieranie pliku \"{0}\"", folderDocelowy + plik);
                    downloadFile.DownloadFile(url + plik, folderDocelowy + plik);
                    Console.WriteLine("Pobrano \"{0}\"\n", folderDocelowy + plik);
                }

            }

            Console.WriteLine("Pobieranie pliku Biblioteka.exe");
            // Unlike the libraries, the executable is fetched on every run, replacing any earlier
            // copy.
            downloadFile.DownloadFile(url + "Biblioteka.exe", folderDocelowy + "Biblioteka.exe");
            Console.WriteLine("Pobrano Biblioteka.exe");

            Console.WriteLine("Czy chcesz pobrać przykładowe dane? (T/N)");
            // Any key other than T or t skips the sample data.
            switch (Console.ReadKey().KeyChar) {
                case 'T':
                case 't':
                    Console.WriteLine("\nPobieranie pliku data.dat");
                    downloadFile.DownloadFile(url + "data.dat", folderDocelowy + "data.dat");
                    Console.WriteLine("Pobrano data.dat");
                    break;
            }
            Console.WriteLine("\nKliknij dowolny przycisk aby kontynuować...");
            // Keeps the console open until a key is pressed.
            Console.ReadKey();
        }
    }
}
