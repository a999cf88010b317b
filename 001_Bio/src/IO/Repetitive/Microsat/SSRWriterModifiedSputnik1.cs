/*
 * Writes each SSR as three plain-text lines to a caller-supplied StreamWriter: the parent name
 * after '>', a summary line and the SSR sequence. WriteInfo writes nothing, so overall counts
 * never reach this output.
 */
using System;
using System.IO;
using Bio.Repetitive.Microsat;
using System.Collections.Generic;
using Bio.Seq;

namespace Bio.IO.Repetitive.Microsat {

	/// <summary>
	///This SSRWriter will write the SSRs in a modified Sputnik format that also gives the standardized motif
	/// </summary>
	public class SSRWriterModifiedSputnik1 : ISSRWriter {
		
		private StreamWriter sw;
		
		public SSRWriterModifiedSputnik1(StreamWriter sw) {
			this.sw = sw;
		}

		public void WriteSSRs(List<SSR> ssrs) {
			foreach(SSR ssr in ssrs) {
				string mot = "";
				// A motif length outside 1 to 6 leaves the prefix empty, so the line starts with
				// just 'nucleotide'.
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
				string name = '>' + ssr.ParentName;
				// The printed score is the SSR score minus the motif length; for example, score 20
				// with a motif length of 2 prints 18.
				string ssrLine = String.Format("{0}nucleotide {1} : {2} -- length {3} score {4} unit {5}", mot, ssr.Start, ssr.End, ssr.Length, (ssr.Score - ssr.MotifLength), ssr.Motif_FullyStandardized);
				string ssrseq = ssr.Sequence.ToString();
				sw.WriteLine(name);
				sw.WriteLine(ssrLine);
				sw.WriteLine(ssrseq);
			}
		}

		public void WriteInfo(OverallInfo searchInfo) {
		}
	}
}
