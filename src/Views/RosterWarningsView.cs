/*
 * Implements the roster warnings view interface with empty members, and Display always returns
 * true without showing anything.
 */
using Workforce.CEdge.Services.PayrollEngine;
using Workforce.Views.Interfaces;
using Workforce.Views.Utility;

namespace QuaveNo.Views
{
	public class RosterWarningsView : IRosterWarningsView
	{
		public void AddWarning(PayrollWarning warning)
		{
		}

		public void BeginUpdate()
		{
		}

		public void Dispose()
		{
		}

		public void Clear()
		{
		}

		public bool Display()
		{
			return true;
		}

		public void EndUpdate()
		{
		}
	}
}
