/*
 * Writes SSRs as a tab-separated table to a caller-supplied StreamWriter, with one line per SSR
 * after a fixed '#' header that names the columns. WriteInfo writes nothing.
 */
using System;
using System.IO;
using Bio.Repetitive.Microsat;
using System.Collections.Generic;
using Bio.Seq;

namespace Bio.IO.Repetitive.Microsat {

	/// <summary>
	///This SSRWriter will write the SSRs in a modified, tab separated Sputnik format with one line per SSR
	/// </summary>
	public class SSRWriterModifiedSputnik2 : ISSRWriter {
		
		private StreamWriter sw;
		
		public SSRWriterModifiedSputnik2(StreamWriter sw) {
			this.sw = sw;
		}

		public void WriteSSRs(List<SSR> ssrs) {
			// The header is written on every call, even when the list is empty, so each repeated
			// call writes it again.
			sw.WriteLine("#");
			sw.WriteLine("# SEQID--REP_TYPE--SSRSTART--SSREND--SSRLEN--SCORE--MOTIF--SSR_SEQ");
			sw.WriteLine("#");
			sw.WriteLine();
			foreach(SSR ssr in ssrs) {
				string mot = "";
				switch(ssr.MotifLength) {
					case 1:		mot = "mono";
								break;
					case 2:		mot = "di";
								break;
					case 3:		mot = "tri";
								break;
					case 4:		mot = "tetra";
								break;
					case 5:		mot = "penta";
								break;
					case 6:		mot = "hexa";
								break;
				}
				// Columns follow the header order. The score column holds the score minus the
				// motif length, and a motif length outside 1 to 6 leaves the type column as just
				// 'nucleotide'.
				string ssrLine = String.Format("{0}\t{1}nucleotide\t{2}\t{3}\t{4}\t{5}\t{6}\t{7}", ssr.ParentName, mot, ssr.Start, ssr.End, ssr.Length, (ssr.Score - ssr.MotifLength), ssr.Motif_FullyStandardized, ssr.Sequence);
				sw.WriteLine(ssrLine);
			}
		}

		public void WriteInfo(OverallInfo searchInfo) {
		}
	}
}
