/*
 * Turns a string into a FormattedString for a label by splitting it around URL-like matches.
 * ProcessString yields alternating plain and link sections. Convert maps each section to a Span,
 * and link spans are bold and open their text through a shared tap command. Conversion back is not
 * supported.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Input;

using Xamarin.Forms;

namespace evdetro.Services
{
    public class HtmlLabelConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var htmlLabel = new FormattedString();

            // The bound value is cast to string, and Regex.Matches throws on a null string.
            foreach (var section in ProcessString((string)value))
            {
                htmlLabel.Spans.Add(CreateSpan(section));
            }

            return htmlLabel;
        }

        private Span CreateSpan(StringSection section)
        {

            var span = new Span { Text = section.Text };
            if (!string.IsNullOrEmpty(section.Link))
            {
                span.GestureRecognizers.Add(new TapGestureRecognizer()
                {
                    Command = _navigationCommand,
                    CommandParameter = section.Link
                });
                span.FontAttributes = FontAttributes.Bold;
            }

            return span;
        }

        public IList<StringSection> ProcessString(string rawText)
        {
            // A match needs http, https or "www" followed by any one character, then "://" or
            // ":\\", then any run of non-whitespace characters.
            MatchCollection matches = Regex.Matches(rawText, @"(http|https|www.)(://|:\\\\)\S*", RegexOptions.Singleline);
            List<StringSection> words = new List<StringSection>();
            int end = 0;
            foreach (Match match in matches)
            {
                //plainText
                words.Add(new StringSection() { Text = rawText.Substring(end, match.Index - end) });
                end = match.Index + match.Length;

                //htmlText
                var section = new StringSection()
                {
                    Link = match.Value,
                    Text = match.Value
                };
                words.Add(section);
            }

            //plainText
            words.Add(new StringSection() { Text = rawText.Substring(end) });

            return words;
        }

        public class StringSection
        {
            public string Text { set; get; }
            public string Link { set; get; }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// One command instance serves every link span; the span's link text arrives as the
        /// parameter.
        /// </summary>
        private ICommand _navigationCommand = new Command<string>(
               execute: (string url) =>
               {
                   // A match that is not a valid absolute URI is not opened.
                   if (Uri.TryCreate(url, UriKind.Absolute, out Uri uri))
                       Device.OpenUri(uri);
               });

    }
}
