// Does Android's part and no more: creates the Android head's launcher activity (MainActivity),
// runs its OnCreate on the stand-in, prints the current page's title and the texts of its visible
// elements, and exits.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.App;
using Xamarin.Forms;

public static class Пример
{
    public static int Main()
    {
        var страница = Запустить();
        if (страница == null)
        {
            Console.Error.WriteLine("evdetro.Android has no launcher activity yet: MainActivity is still under 'not yet compiling' in evdetro.Android/evdetro.Android.csproj.");
            return 1;
        }
        Console.WriteLine(страница.Title);
        foreach (var текст in Тексты(страница))
        {
            Console.WriteLine("  " + текст);
        }
        return 0;
    }

    /// <summary>
    /// As Android does: finds the activity marked MainLauncher in the head, creates it and runs its
    /// OnCreate. Returns the page shown (for a Shell, its current page), or null without a launcher.
    /// </summary>
    public static Page Запустить()
    {
        var тип = Assembly.Load("evdetro.Android").GetTypes()
            .FirstOrDefault(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
        if (тип == null)
        {
            return null;
        }
        new Instrumentation().CallActivityOnCreate((Activity)Activator.CreateInstance(тип), null);
        var страница = Xamarin.Forms.Application.Current.MainPage;
        return страница is Shell shell ? shell.CurrentPage : страница;
    }

    /// <summary>The texts of the visible elements, walking the visual tree; lists show their items.</summary>
    public static IEnumerable<string> Тексты(Element элемент)
    {
        if (элемент is VisualElement видимый && !видимый.IsVisible)
        {
            yield break;
        }
        var текст = элемент switch
        {
            Label label => label.FormattedText?.ToString() ?? label.Text,
            Button button => button.Text,
            Entry entry => string.IsNullOrEmpty(entry.Text) ? entry.Placeholder : entry.Text,
            Editor editor => editor.Text,
            _ => null,
        };
        if (!string.IsNullOrEmpty(текст))
        {
            yield return текст;
        }
        var дети = ((IElementController)элемент).LogicalChildren.ToList();
        if (элемент is ItemsView список)
        {
            дети.AddRange(Элементы(список.ItemsSource, список.ItemTemplate, список));
        }
        else if (элемент is ListView лист)
        {
            дети.AddRange(Элементы(лист.ItemsSource, лист.ItemTemplate, лист));
        }
        foreach (var ребёнок in дети)
        {
            foreach (var т in Тексты(ребёнок))
            {
                yield return т;
            }
        }
    }

    /// <summary>What a list's renderer would make of its items: the template's content bound to each.</summary>
    static IEnumerable<Element> Элементы(IEnumerable источник, DataTemplate шаблон, BindableObject список)
    {
        foreach (var пункт in источник ?? Array.Empty<object>())
        {
            var содержимое = (шаблон is DataTemplateSelector выбор ? выбор.SelectTemplate(пункт, список) : шаблон)?.CreateContent();
            var вид = содержимое is ViewCell ячейка ? ячейка.View : содержимое as Element;
            if (вид != null)
            {
                вид.BindingContext = пункт;
                yield return вид;
            }
        }
    }
}
