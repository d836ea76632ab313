using System;
using System.Collections.Generic;

namespace Oblador.PGASensor {
    public static class Tools {
        /// <summary>
        /// Returns the last item with the smallest selector value, since ties replace the earlier
        /// match; an empty sequence returns default(T).
        /// </summary>
        public static T MinItem<T>(this IEnumerable<T> ienumerable, Func<T, double> selector) {
            double min = double.MaxValue;
            T result = default(T);
            foreach (var item in ienumerable) {
                double select = selector.Invoke(item);
                if (select <= min) {
                    min = select;
                    result = item;             
                }
            }
            return result;
        }

	/// <summary>
	/// Prefers the smallest positive value; a negative value is taken only while nothing has been
	/// chosen yet. Zero values are never picked.
	/// </summary>
	public static T MinItemMoreValue<T>(this IEnumerable<T> ienumerable, Func<T, double> selector) {
	    double min = double.MaxValue;
	    T result = default (T);
	    foreach (T item in ienumerable) {
		double select = selector(item);
		if (select > 0 && select <= min) {
		    min = select;
		    result = item;
		}
		if (select < 0 && min == double.MaxValue) {
		    min = select;
		    result = item;
		}
	    }
	    return result;
	}
    }
}
