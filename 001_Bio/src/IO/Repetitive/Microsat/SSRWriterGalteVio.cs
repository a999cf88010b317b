/*
 * Writes microsatellite (SSR) search results as plain text to a StreamWriter supplied by the
 * caller; the class never flushes or closes it. WriteInfo prints the nucleotide and file counts
 * between blank lines. WriteSSRs prints three lines for each SSR: a '>' name line, a labelled
 * attribute line and the sequence.
 */
using System;
using System.IO;
using Bio.Repetitive.Microsat;
using System.Collections.Generic;
using Bio.Seq;

namespace Bio.IO.Repetitive.Microsat {

	/// <summary>
	///This SSRWriter will write the SSRs like the old Tandem Repeats Searcher of GalteVio - form 3.0
	/// </summary>
	public class SSRWriterGalteVio : ISSRWriter {
		
		private StreamWriter sw;
		
		public SSRWriterGalteVio(StreamWriter sw) {
			this.sw = sw;
		}

		public void WriteInfo(OverallInfo searchInfo) {
			sw.WriteLine();
			sw.WriteLine("#Nucleotide count: {0}", searchInfo.nucleotideCount);
			sw.WriteLine("#File count: {0}", searchInfo.fileCount);
			sw.WriteLine();
		}

		public void WriteSSRs(List<SSR> ssrs) {
			foreach(SSR ssr in ssrs) {
				string name = '>' + ssr.ParentName;
				// All seven values use their default ToString formatting, so the search mode
				// prints as its enum member name.
				string ssrLine = String.Format("Motif: {0} - SSR start: {1} - SSR end: {2} - Total length: {3} - Score: {4} - Mismatches: {5} - Search Mode: {6}", ssr.Motif_Found, ssr.Start, ssr.End, ssr.Length, ssr.Score, ssr.Mismatches, ssr.SearchMode.ToString());
				string ssrseq = ssr.Sequence.ToString();
				sw.WriteLine(name);
				sw.WriteLine(ssrLine);
				sw.WriteLine(ssrseq);
			}
		}
	}
}
