/*
 * Places templates described by LayoutDefinition items into a page or a ContentView; a page takes
 * one definition or a list, and a ContentView takes only a list.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace Elnobex.Mobile.Core.Templates
{
    public interface ITemplateInserter
    {
        void InsertTemplates(Page page, List<LayoutDefinition> layoutDefinitions);
        void InsertTemplates(Page page, LayoutDefinition layoutDefinition);
        void InsertTemplates(ContentView contentView, List<LayoutDefinition> layoutDefinitions);
    }
}
