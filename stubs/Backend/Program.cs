// Stand-in for the Text AI backend server (https://backend.example). It answers the app's four POSTs, on the
// paths that App's Url values name, by handing the work on to Debian's tools: tesseract (OCR), apertium eng-spa
// (English to Spanish), sox and pocketsphinx en-us (English speech to text) and espeak-ng (text to speech, WAV).
// A language that no tool covers gets an error status; the Basic credentials are not checked.
// Start: dotnet run --project stubs/Backend -- --urls http://127.0.0.1:5080
using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Backend
{
    public static class BackendServer
    {
        static void Main(string[] args) => Create(args).Run();

        public static WebApplication Create(string[] args)
        {
            var app = WebApplication.CreateBuilder(args).Build();

            app.MapPost("/api/ocr", async (HttpRequest request) =>
            {
                using var work = new WorkFolder();
                work.Write("photo", Convert.FromBase64String(await Body(request)));
                return Answer(await Run(work, "tesseract", "photo stdout"));
            });

            app.MapPost("/api/translate", async (HttpRequest request, string tarlang) =>
                tarlang == "es" ? Answer(await Run(null, "apertium", "-u eng-spa", await Body(request)))
                                : Results.BadRequest("No translation into " + tarlang));

            app.MapPost("/api/speechtotext", async (HttpRequest request, string lang) =>
            {
                if (lang != "en-US")
                    return Results.BadRequest("No speech recognition for " + lang);
                using var work = new WorkFolder();
                work.Write("speech.wav", Convert.FromBase64String(await Body(request)));
                var converted = await Run(work, "sox", "speech.wav -r 16000 -c 1 -b 16 speech16.wav");
                return Answer(converted.Ok ? await Run(work, "pocketsphinx_continuous", "-infile speech16.wav -logfn /dev/null") : converted);
            });

            app.MapPost("/api/texttospeech", async (HttpRequest request, string lang) =>
            {
                using var work = new WorkFolder();
                work.Write("text.txt", System.Text.Encoding.UTF8.GetBytes(await Body(request)));
                var spoken = await Run(work, "espeak-ng", "-v " + lang.Split('-')[0].ToLowerInvariant() + " -f text.txt -w speech.wav");
                return spoken.Ok ? Results.Text(Convert.ToBase64String(work.Read("speech.wav"))) : Answer(spoken);
            });

            return app;
        }

        static async Task<string> Body(HttpRequest request)
        {
            using var reader = new StreamReader(request.Body);
            return await reader.ReadToEndAsync();
        }

        static IResult Answer((bool Ok, string Output) run) => run.Ok ? Results.Text(run.Output) : Results.Problem(run.Output);

        // Runs a tool in the work folder; its standard output is the answer, and a failure is an error status.
        static async Task<(bool Ok, string Output)> Run(WorkFolder work, string tool, string arguments, string input = null)
        {
            var start = new ProcessStartInfo(tool, arguments)
            {
                WorkingDirectory = work?.Path ?? Path.GetTempPath(),
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            using var process = Process.Start(start);
            await process.StandardInput.WriteAsync(input ?? "");
            process.StandardInput.Close();
            var output = process.StandardOutput.ReadToEndAsync();
            var error = await process.StandardError.ReadToEndAsync();
            await process.WaitForExitAsync();
            return process.ExitCode == 0 ? (true, (await output).Trim()) : (false, tool + ": " + error.Trim());
        }

        sealed class WorkFolder : IDisposable
        {
            public string Path { get; } = Directory.CreateTempSubdirectory("textai-").FullName;
            public void Write(string name, byte[] data) => File.WriteAllBytes(System.IO.Path.Combine(Path, name), data);
            public byte[] Read(string name) => File.ReadAllBytes(System.IO.Path.Combine(Path, name));
            public void Dispose() => Directory.Delete(Path, true);
        }
    }
}
