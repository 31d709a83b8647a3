/*
 * Merges signalogram models that overlap on screen into stereo models by sweeping across their
 * pixel edges. CreateSum stores its arguments in fields that CreateNodes reads, so those fields
 * must be set first. CreateNodes turns each model into a start node and an end node sorted by
 * pixel. The sweep tracks which models cover the current stretch, fills each stretch with
 * CalcSumBuffer, and emits one model whenever that set empties.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Threading.Tasks;
using Controls.Signalogram.Models;
using TORBEVIA.Diagnostics;

namespace Controls.Signalogram.Models
{
	/// <summary>
	/// Создаёт сумму модельей
	/// </summary>
	internal class SignalogramSumOperation
	{
		/// <summary>
		/// One edge of a model: IsIn marks its start, T is the model's time clamped to the visible
		/// window, and X0 is the edge's pixel.
		/// </summary>
		private class Node
		{
			public ISignalogramItemModel Source;
			public bool IsIn;
			public TimeSpan T;
			public int X0;
		}

		private List<Node> Nodes;
		private IEnumerable<IBaseItemModel> Source;
		private TimeWidth TimeWidth;
		private double ActualWidth;

		protected TimeSpan T0
		{
			get { return TimeWidth.T0; }
		}

		protected TimeSpan Tk
		{
			get { return TimeWidth.Tk; }
		}

		private void CreateNodes()
		{
			var models = Source.OfType<ISignalogramItemModel>();

			Nodes = new List<Node>();
			foreach (ISignalogramItemModel model in models)
			{
				TimeSpan t0 = model.T0;
				TimeSpan tk = model.Tk;
				// Clamp the span into [T0, Tk]; a span wholly outside the window collapses to zero
				// length instead of going negative.
				if (t0 < T0) t0 = T0;
				if (tk > Tk) tk = Tk;
				if (tk < t0) tk = t0;

				// Pixel edges come from the model's own offset and width, not from the clamped
				// times.
				int x0 = (int)model.SignalogramInfo.OffsetX;
				int xk = x0 + (int)model.SignalogramInfo.Pixels;

				Nodes.Add(new Node { Source = model, IsIn = true, T = t0, X0 = x0 });
				Nodes.Add(new Node { Source = model, IsIn = false, T = tk, X0 = xk });
			}
			// Nodes are sorted by pixel, and at equal pixels starts come before ends. A model that
			// starts where another ends therefore keeps the active set non-empty, and both join
			// one result.
			Nodes.Sort((x, y) =>
			{
				int w = x.X0.CompareTo(y.X0);
				if (w == 0) w = y.IsIn.CompareTo(x.IsIn);
				return w;
			});
		}

		public Task<IEnumerable<ISignalogramItemModel>> CreateSumAsync(IEnumerable<IBaseItemModel> source, TimeWidth timeWidth, double actualWidth)
		{
			return Task.Run<IEnumerable<ISignalogramItemModel>>(() =>
			{
				return CreateSum(source, timeWidth, actualWidth);
			});
		}

		public IEnumerable<ISignalogramItemModel> CreateSum(IEnumerable<IBaseItemModel> source, TimeWidth timeWidth, double actualWidth)
		{
			Source = source;
			TimeWidth = timeWidth;
			ActualWidth = actualWidth;
			CreateNodes();

			List<ISignalogramItemModel> res = new List<ISignalogramItemModel>();

			SignalogramItemModel newModel = null;
			List<float> vars = null;
			int channels = 2;
			List<ISignalogramItemModel> actives = new List<ISignalogramItemModel>();
			int count = 0;
			// Example: A at offset 0 with 10 pixels and B at 5 with 10 pixels give nodes A-in 0,
			// B-in 5, A-out 10, B-out 15. Pixels 0..5 come from A, 5..10 from both and 10..15 from
			// B, then one 15-pixel model is emitted.
			for (int index = 0; index < Nodes.Count; index++)
			{
				Node node = Nodes[index];
				Node nextNode = index + 1 < Nodes.Count ? Nodes[index + 1] : null;
				// обновить активные
				if (node.IsIn)
				{
					actives.Add(node.Source);
				}
				else
				{
					actives.Remove(node.Source);
				}

				// если есть активные, то если фрагмент - достраиваем результат
				if (actives.Any())
				{
					// An active model's end node always sorts later, so a next node exists here.
					Debug.Assert(nextNode != null);
					if (nextNode != null)
					{
						// если начало нового добавляем
						int x0 = node.X0;
						int xk = nextNode.X0;
						int dx = xk - x0;
						if (newModel == null)
						{
							count = 0;
							var t0 = node.T;
							newModel = new SignalogramItemModel(){T0 = t0};
							newModel.SignalogramInfo = new SignalogramInfo() { Channels = channels, OffsetX = x0 };
							vars = new List<float>((int)(ActualWidth + 0.5) * channels);
						}
						// Nodes at the same pixel give dx 0 and add nothing.
						if (dx > 0)
						{
							count += dx;
							float[] add = CalcSumBuffer(x0, xk, channels, actives);
							vars.AddRange(add);
						}
					}
				}
				//если неактивен - заканчиваем
				else if (newModel != null )
				{
					var tk = node.T;
					newModel.Tk = tk;
					// A run that covered no pixels is dropped.
					if (count > 0)
					{
						newModel.SignalogramInfo.Data = vars.ToArray();
						newModel.SignalogramInfo.Pixels = count;
						res.Add(newModel);
					}
					newModel = null;
					vars = null;
				}
			}

			return res;
		}

		/// <summary>
		/// Each slot starts at 0 and keeps the largest per-channel value over all active models
		/// that report a filled sample there. Pixels with no filled sample stay 0. x2 converts the
		/// screen pixel into the model's own index.
		/// </summary>
		private float[] CalcSumBuffer(int x0, int xk, int channels, IEnumerable<ISignalogramItemModel> models)
		{
			int length = xk - x0;
			float[] res = new float[length * channels];
			int count = models.Count();
			for( int x=x0; x<xk; x++)
			{
				int dx = x - x0;
				foreach (ISignalogramItemModel model in models)
				{
					int x2 = x - (int)model.SignalogramInfo.OffsetX;
					bool filled;
					var val = SignalogramItemModelHelper.GetY(model, x2, channels, out filled);
					if (filled)
					{
						for (int i = 0; i < channels; i++)
						{
							res[channels * dx + i] = Math.Max(res[channels * dx + i], val[i]);
						}
					}
				}
			}
			return res;
		}
	}
}
