/*
 * Shows a notes step as collapsible groups. Each key in the step's NotesConfig becomes a group
 * header, and its strings become the group's items, in configured order. The config is read once
 * in the constructor, before the groups are built.
 */
using System.Collections.Generic;
using Elnobex.Mobile.Core;
using Elnobex.Mobile.Core.Views;
using Elnobex.Mobile.Workflow;

namespace Elnobex.Mobile.CommonPages.ViewModels
{
	public class NotesPageViewModel : StepViewModelBase
	{
		public IList<CollapsibleGroup<string, string>> Groups { get; private set; }

		private IList<KeyValuePair<string, IList<string>>> _notes;
		private readonly Step _step;

		public NotesPageViewModel(Step step, ViewModelParameter parms) : base(step, parms)
		{
			this._step = step;
			this.SetConfig();
			this.BuildNotesList();
		}

		protected void SetConfig()
		{
			// The cast throws if the step carries another config type. Notes is non-null by
			// default, but a config that sets it to null makes BuildNotesList throw.
			var config = (NotesConfig) this._step.Config;
			this._notes = config.Notes;
		}

		public class NotesConfig : StepConfig
		{
			public NotesConfig()
			{
				Notes = new List<KeyValuePair<string, IList<string>>>();
			}

			public IList<KeyValuePair<string, IList<string>>> Notes { get; set; }
		}

		private void BuildNotesList()
		{
			Groups = new List<CollapsibleGroup<string, string>>();
			foreach (var keyValuePair in _notes)
			{
				var collapsibleGroup = new CollapsibleGroup<string, string>(keyValuePair.Key);
				foreach (var additionalItem in keyValuePair.Value)
				{
					collapsibleGroup.Add(additionalItem);
				}

				Groups.Add(collapsibleGroup);
			}
		}
	}
}
