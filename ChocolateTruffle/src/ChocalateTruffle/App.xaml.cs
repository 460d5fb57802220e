/*
 * Runs a WPF application that allows only one instance at a time, shows unhandled UI-thread
 * exceptions in message boxes, and stops the job scheduler when the app exits. OnStartup takes a
 * system-wide named mutex before normal startup, and OnExit releases it through the shared mutex
 * field.
 */
using ChocalateTruffleDAL;
using System;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Threading;

namespace ChocalateTruffle
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        public App()
        {
            Application.Current.DispatcherUnhandledException += Current_DispatcherUnhandledException;

            Application.Current.Exit += Application_Exit;
        }

        /// <summary>
        /// Holds the mutex from startup until exit, and is null when another instance already owned
        /// it, which the null-conditional calls in OnExit rely on.
        /// </summary>
        private System.Threading.Mutex mutex;

        private async void Application_Exit(object sender, ExitEventArgs e)
        {
            if (JobScheduler.Instance != null)
            {
                await JobScheduler.Instance.Stop();
            }
        }

        public static void ForceKillCurrentApplication()
        {
            try
            {
                var currentProcessName = Process.GetCurrentProcess().ProcessName.ToLower();
                // Matches by lower-cased name, so every process sharing this name, including this
                // one, is targeted; a failed kill is ignored so the rest are still tried.
                var procs = Process.GetProcesses().Where(process => process.ProcessName.ToLower() == currentProcessName).ToList();
                foreach (var proc in procs)
                {
                    try
                    {
                        proc.Kill();
                    }
                    catch (Exception ex)
                    {
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            // Built from the assembly's first GuidAttribute, so the assembly must carry one or the
            // indexing throws; the Global\ prefix shares the name across sessions.
            string appName = @"Global\{" + ((GuidAttribute)Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(GuidAttribute), true)[0]).Value + "}";
            bool createdNew;
            mutex = new System.Threading.Mutex(true, appName, out createdNew);

            if (!createdNew)
            {
                // App is already running 
                System.Windows.MessageBox.Show("Another instance of the application is already running.", "Application Already Running", MessageBoxButton.OK, MessageBoxImage.Information);
                mutex.Close();
                mutex = null;
                // Clearing StartupUri keeps the main window from opening while the duplicate
                // instance shuts down.
                StartupUri = null;
                Application.Current.Shutdown(); // Exit the app
                return;
            }

            // Before MainWindow, and so before any database work.
            ChocolateTruffle.EntityFrameworkProfilerBootstrapper.PreStart();

            base.OnStartup(e);
        }

        protected override void OnExit(ExitEventArgs e)
        {
            // Runs only when this instance created and owns the mutex.
            mutex?.ReleaseMutex();
            mutex?.Close();
            base.OnExit(e);
        }

        private void Current_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            System.Windows.MessageBox.Show(e.Exception.Message);

            if (e.Exception.InnerException != null)
            {
                System.Windows.MessageBox.Show(e.Exception.InnerException.Message);
            }
            // Marking the exception handled keeps the application running after the messages are
            // shown.
            e.Handled = true;
        }
    }

}
