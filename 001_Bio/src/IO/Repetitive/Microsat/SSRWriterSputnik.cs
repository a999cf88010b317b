/*
 * Writes each SSR as three plain-text lines to a caller-supplied StreamWriter: the parent name
 * after '>', a summary line and the sequence. WriteInfo writes nothing.
 */
using System;
using System.IO;
using Bio.Repetitive.Microsat;
using System.Collections.Generic;
using Bio.Seq;

namespace Bio.IO.Repetitive.Microsat {

	/// <summary>
	///This SSRWriter will write the SSRs in the output format of Sputnik
	/// </summary>
	public class SSRWriterSputnik : ISSRWriter {
		
		private StreamWriter sw;
		
		public SSRWriterSputnik(StreamWriter sw) {
			this.sw = sw;
		}

		public void WriteSSRs(List<SSR> ssrs) {
			foreach(SSR ssr in ssrs) {
				string mot = "";
				switch(ssr.MotifLength) {
					// The trailing space gives 'single nucleotide'; a motif length outside 1 to 6
					// leaves the prefix empty.
					case 1:		mot = "single ";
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
				// The score is recomputed here instead of read from the SSR: length minus motif
				// length minus six per mismatch. For example, length 24, motif length 2 and one
				// mismatch give 24 - (2 + 6) = 16.
				string ssrLine = String.Format("{0}nucleotide {1} : {2} -- length {3} score {4}", mot, ssr.Start , ssr.End, ssr.Length, (ssr.Length - (ssr.MotifLength + ssr.Mismatches*6)));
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
