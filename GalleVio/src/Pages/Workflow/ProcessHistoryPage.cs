/*
 * Shows a document's route history in a grid with user, status and date columns. Each
 * DocumentRoute becomes a ProcessHistoryData row. Column widths are fixed fractions of the screen
 * width minus 20. ChangeOrientation recomputes that width and resizes the three columns.
 */
using System;
using DevExpress.XamarinForms.DataGrid;
using Xamarin.Essentials;
using Xamarin.Forms;

using Core;
using static Core.Events;

using Service.Models.Workflow;

using Logic.Workflow;
using GalleVio.Components;
using System.Collections.Generic;
using GalleVio.Style;

namespace GalleVio.Pages.Workflow
{
	public class ProcessHistoryPage : ISBaseContentPage
	{
		#region Private Fields
		ISGridControl grid;
		TextColumn column1;
		TextColumn column2;
		DateColumn column3;
		/// <summary>
		/// Screen width less 20, recalculated on each orientation change.
		/// </summary>
		double greedWidth;
		List<DocumentRoute> Responce;
		/// <summary>
		/// The fractions sum to 1.0, so the three columns fill the grid width. Example: a screen
		/// 400 wide gives 380, split into 125.4, 125.4 and 129.2.
		/// </summary>
		readonly double[] sizes = new double[] { 0.33, 0.33, 0.34 };
		#endregion

		#region Constructors
		public ProcessHistoryPage(List<DocumentRoute> responce) : base()
		{
			Responce = responce;
			PageTitle = Core.Lang.Text("Історія процеса", "История процесса");
			greedWidth = StyleSize.ScreenSize.Width - 20;
			SetView();
		}
		#endregion

		#region Override Methods
		/// <summary>
		/// The columns are assigned only in SetView, and the null checks skip resizing any column
		/// not yet set.
		/// </summary>
		protected override void ChangeOrientation()
		{
			base.ChangeOrientation();

			greedWidth = StyleSize.ScreenSize.Width - 20;
			if (column1 != null)
				column1.Width = greedWidth * sizes[0];
			if (column2 != null)
				column2.Width = greedWidth * sizes[1];
			if (column3 != null)
				column3.Width = greedWidth * sizes[2];
		}

		void SetView()
		{
			grid = new ISGridControl();

			var items = new List<ProcessHistoryData>();

			// A null or empty response leaves the list empty, so the grid shows no rows.
			if (Responce != null && Responce.Count > 0)
			{
				foreach (var p in Responce)
					items.Add(new ProcessHistoryData()
					{
						Item = p,
						Date = p.RouteDate,
						Name = p.Kpu_Fio,
						Status = p.SttNm
					});
			}

			grid.ItemsSource = items;

			column1 = new TextColumn()
			{
				FieldName = "Name",
				Caption = Core.Lang.Text("Користувач", "Пользователь"),
				Width = greedWidth * sizes[0],
				HeaderContentTemplate = new global::Components.ISDataTemplate(Core.Lang.Text("Користувач", "Пользователь")),
			};
			grid.Columns.Add(column1);

			column2 = new TextColumn()
			{
				FieldName = "Status",
				Caption = Core.Lang.Text("Статус", "Статус"),
				Width = greedWidth * sizes[1],
				HeaderContentTemplate = new global::Components.ISDataTemplate(Core.Lang.Text("Статус", "Статус")),
			};
			grid.Columns.Add(column2);

			// DisplayFormat shows day.month.year with 24-hour hours and minutes.
			column3 = new DateColumn()
			{
				FieldName = "Date",
				Caption = Core.Lang.Text("Дата і час", "Дата и время"),
				Width = greedWidth * sizes[2],
				HeaderContentTemplate = new global::Components.ISDataTemplate(Core.Lang.Text("Дата і час", "Дата и время")),
				DisplayFormat = "dd.MM.yyyy HH:mm"
			};
			grid.Columns.Add(column3);

			StackLayout parentStack = new StackLayout { VerticalOptions = LayoutOptions.FillAndExpand };
			parentStack.Children.Add(grid);
			PageContent = parentStack;
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
		}

		protected override void OnDisappearing()
		{
			base.OnDisappearing();
		}
		#endregion
	}

	/// <summary>
	/// Row object for the history grid. The column FieldName strings "Name", "Status" and "Date"
	/// bind to these property names, so renaming a property breaks its column. Item keeps the
	/// source route.
	/// </summary>
	class ProcessHistoryData
	{
		public object Item { get; set; }
		public string Name { get; set; }
		public DateTime Date { get; set; }
		public string Status { get; set; }
	}
}
