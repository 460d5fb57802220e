/*
 * Opens a link in a headless Chrome browser, waits a fixed five seconds, and returns whatever URL
 * the browser ends on, so redirects from a search-result link resolve to the target page.
 */
using HtmlAgilityPack;
using OpenQA.Selenium;
using OpenQA.Selenium.Chrome;
using System;

namespace ChocalateTruffleDAL
{
    public class LinkExtractor
    {
        public static string GetFinalLink(string googleResultLink)
        {


            IWebDriver driver = null;

            try
            {
                ChromeOptions options = new ChromeOptions();

                options.AddArgument("--headless"); // Run in headless mode

                driver = new ChromeDriver(options);

                // Navigate to the search result link
                driver.Navigate().GoToUrl(googleResultLink);

                // Wait for the page to load
                System.Threading.Thread.Sleep(5000);

                return driver.Url;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error occurred: " + ex.Message);
                // Any failure, including Chrome failing to start, is printed to the console and
                // reported as null rather than thrown; the finally block still quits a driver that
                // was created.
                return null;
            }
            finally
            {
                driver?.Quit();
            }
        }
    }
}
