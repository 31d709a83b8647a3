/*
 * Maintains the subscriber lists of this SOAP client class's ...Completed events. Each event has
 * its own backing delegate field, and the events cover song, station song, link, station link,
 * station break, station control, scheduling and hold operations. Every add and remove accessor
 * uses the same lock-free scheme. It reads the field, builds a new immutable delegate with
 * Delegate.Combine or Delegate.Remove, and publishes it with Interlocked.CompareExchange only if
 * the field still holds the snapshot it read. If another thread changed the field in between, the
 * returned current value becomes the new snapshot and the step repeats, so concurrent subscribers
 * never overwrite each other's changes. The accessors share no state beyond their own fields, and
 * no call order is required between them.
 */
namespace IntegrationAdapter.GSelectorRefence {
    using System;
    using System.Threading;
    using System.Web.Services.Protocols;

    public partial class GSImportExportService : SoapHttpClientProtocol {

        /// <summary>
        /// Exposes the handler list held in findSongCompleted. Its add and remove accessors replace
        /// the field with a new delegate rather than taking a lock, so subscribing and
        /// unsubscribing may run on different threads at the same time without either change being
        /// lost.
        /// </summary>
        public event FindSongCompletedEventHandler FindSongCompleted {
            add {
                // Takes a first, unsynchronized snapshot of the field. If another thread writes
                // between this read and the swap below, the swap fails and hands back the fresher
                // value, so a stale read costs one extra pass and never a lost handler.
                FindSongCompletedEventHandler findSongCompletedEvent = this.findSongCompleted;
                // Loops until one compare-and-swap succeeds. Each failure means some other
                // accessor's swap did succeed, so progress is made across threads, though a single
                // caller under heavy contention may retry several times.
                while (true) {
                    FindSongCompletedEventHandler source = findSongCompletedEvent;
                    // Delegate.Combine never alters source; it builds a new delegate whose
                    // invocation list is source's followed by value's. With source null it returns
                    // value, so the first subscriber becomes the whole list. The cast restores the
                    // handler type from the Delegate that Combine returns.
                    FindSongCompletedEventHandler combined = (FindSongCompletedEventHandler) Delegate.Combine(source, value);
                    // CompareExchange stores combined only if the field still refers to the very
                    // object read as source. In every case it returns what the field held just
                    // before the attempt, and that value becomes the snapshot for the next pass.
                    findSongCompletedEvent = Interlocked.CompareExchange<FindSongCompletedEventHandler>(ref this.findSongCompleted, combined, source);
                    // Success is tested by identity because delegate == compares invocation lists
                    // by value. An equal but distinct delegate installed by another thread could
                    // pass that test even though the swap failed and the new handler was never
                    // stored.
                    if (ReferenceEquals(findSongCompletedEvent, source)) {
                        return;
                    }
                }
            }
            remove {
                // Removal reads the same field and retries the same way, so adds and removes
                // racing on this event are ordered by the swap itself.
                FindSongCompletedEventHandler findSongCompletedEvent = this.findSongCompleted;
                while (true) {
                    FindSongCompletedEventHandler source = findSongCompletedEvent;
                    // Delegate.Remove drops the last occurrence of value's invocation list from
                    // source, matching by target and method rather than by reference. Example: [A,
                    // B, A] minus A gives [A, B]; minus a handler never added gives source itself;
                    // removing the only handler gives null.
                    FindSongCompletedEventHandler reduced = (FindSongCompletedEventHandler) Delegate.Remove(source, value);
                    // When Remove returned source unchanged, this swap writes back the same
                    // reference and succeeds at once, so unsubscribing an absent handler changes
                    // nothing.
                    findSongCompletedEvent = Interlocked.CompareExchange<FindSongCompletedEventHandler>(ref this.findSongCompleted, reduced, source);
                    if (ReferenceEquals(findSongCompletedEvent, source)) {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Holds subscribers for FindSongByIDCompleted in findSongByIDCompleted. No other accessor
        /// here touches that field, so contention on another event never forces a retry here.
        /// </summary>
        public event FindSongByIDCompletedEventHandler FindSongByIDCompleted {
            add {
                FindSongByIDCompletedEventHandler findSongByIDCompletedEvent = this.findSongByIDCompleted;
                while (true) {
                    FindSongByIDCompletedEventHandler source = findSongByIDCompletedEvent;
                    // Example of a race: threads adding A and B both read null. One swap installs
                    // A; the other's swap fails and returns A, so its next pass combines A with B
                    // and installs [A, B], keeping both.
                    FindSongByIDCompletedEventHandler combined = (FindSongByIDCompletedEventHandler) Delegate.Combine(source, value);
                    findSongByIDCompletedEvent = Interlocked.CompareExchange<FindSongByIDCompletedEventHandler>(ref this.findSongByIDCompleted, combined, source);
                    if (ReferenceEquals(findSongByIDCompletedEvent, source)) {
                        return;
                    }
                }
            }
            remove {
                FindSongByIDCompletedEventHandler findSongByIDCompletedEvent = this.findSongByIDCompleted;
                while (true) {
                    FindSongByIDCompletedEventHandler source = findSongByIDCompletedEvent;
                    // Because Remove compares by target and method, unsubscribing with a newly
                    // created delegate for the same method and object removes the earlier
                    // subscription, even though the two delegate objects differ.
                    FindSongByIDCompletedEventHandler reduced = (FindSongByIDCompletedEventHandler) Delegate.Remove(source, value);
                    findSongByIDCompletedEvent = Interlocked.CompareExchange<FindSongByIDCompletedEventHandler>(ref this.findSongByIDCompleted, reduced, source);
                    if (ReferenceEquals(findSongByIDCompletedEvent, source)) {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Subscriber list for FindSongByMediaIDCompleted. When the stored delegate is invoked,
        /// handlers run in the order they were added, since Combine appends each new one at the end
        /// of the existing invocation list.
        /// </summary>
        public event FindSongByMediaIDCompletedEventHandler FindSongByMediaIDCompleted {
            add {
                FindSongByMediaIDCompletedEventHandler findSongByMediaIDCompletedEvent = this.findSongByMediaIDCompleted;
                while (true) {
                    FindSongByMediaIDCompletedEventHandler source = findSongByMediaIDCompletedEvent;
                    // Adding a null handler leaves the list as it is: Combine(source, null)
                    // returns source, and the following swap writes that same reference back.
                    FindSongByMediaIDCompletedEventHandler combined = (FindSongByMediaIDCompletedEventHandler) Delegate.Combine(source, value);
                    findSongByMediaIDCompletedEvent = Interlocked.CompareExchange<FindSongByMediaIDCompletedEventHandler>(ref this.findSongByMediaIDCompleted, combined, source);
                    if (ReferenceEquals(findSongByMediaIDCompletedEvent, source)) {
                        return;
                    }
                }
            }
            remove {
                FindSongByMediaIDCompletedEventHandler findSongByMediaIDCompletedEvent = this.findSongByMediaIDCompleted;
                while (true) {
                    FindSongByMediaIDCompletedEventHandler source = findSongByMediaIDCompletedEvent;
                    // Removing null is likewise a no-op, as Delegate.Remove(source, null) returns
                    // source.
                    FindSongByMediaIDCompletedEventHandler reduced = (FindSongByMediaIDCompletedEventHandler) Delegate.Remove(source, value);
                    findSongByMediaIDCompletedEvent = Interlocked.CompareExchange<FindSongByMediaIDCompletedEventHandler>(ref this.findSongByMediaIDCompleted, reduced, source);
                    if (ReferenceEquals(findSongByMediaIDCompletedEvent, source)) {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Subscriber list for FindSongByReferenceCompleted. Adding the same handler twice puts it
        /// in the list twice, so it is called twice per invocation until it has been removed twice.
        /// </summary>
        public event FindSongByReferenceCompletedEventHandler FindSongByReferenceCompleted {
            add {
                FindSongByReferenceCompletedEventHandler findSongByReferenceCompletedEvent = this.findSongByReferenceCompleted;
                while (true) {
                    FindSongByReferenceCompletedEventHandler source = findSongByReferenceCompletedEvent;
                    FindSongByReferenceCompletedEventHandler combined = (FindSongByReferenceCompletedEventHandler) Delegate.Combine(source, value);
                    // The generic CompareExchange<T> requires a reference type, which every
                    // delegate type is, and it avoids a cast from object on the returned value.
                    findSongByReferenceCompletedEvent = Interlocked.CompareExchange<FindSongByReferenceCompletedEventHandler>(ref this.findSongByReferenceCompleted, combined, source);
                    if (ReferenceEquals(findSongByReferenceCompletedEvent, source)) {
                        return;
                    }
                }
            }
            remove {
                FindSongByReferenceCompletedEventHandler findSongByReferenceCompletedEvent = this.findSongByReferenceCompleted;
                while (true) {
                    FindSongByReferenceCompletedEventHandler source = findSongByReferenceCompletedEvent;
                    // Example: with the field holding only handler H, removing H yields null, and
                    // after the swap the event has no subscribers. A later add starts again from
                    // the null case.
                    FindSongByReferenceCompletedEventHandler reduced = (FindSongByReferenceCompletedEventHandler) Delegate.Remove(source, value);
                    findSongByReferenceCompletedEvent = Interlocked.CompareExchange<FindSongByReferenceCompletedEventHandler>(ref this.findSongByReferenceCompleted, reduced, source);
                    if (ReferenceEquals(findSongByReferenceCompletedEvent, source)) {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Subscriber list for FindStationSongCompleted. Delegates are immutable, so code that has
        /// already copied the field keeps the list it copied, while later adds or removes install
        /// new objects.
        /// </summary>
        public event FindStationSongCompletedEventHandler FindStationSongCompleted {
            add {
                FindStationSongCompletedEventHandler findStationSongCompletedEvent = this.findStationSongCompleted;
                while (true) {
                    // The local source pins this pass's snapshot. findStationSongCompletedEvent is
                    // overwritten by the swap's result, and comparing the two is what tells
                    // success from failure.
                    FindStationSongCompletedEventHandler source = findStationSongCompletedEvent;
                    FindStationSongCompletedEventHandler combined = (FindStationSongCompletedEventHandler) Delegate.Combine(source, value);
                    findStationSongCompletedEvent = Interlocked.CompareExchange<FindStationSongCompletedEventHandler>(ref this.findStationSongCompleted, combined, source);
                    if (ReferenceEquals(findStationSongCompletedEvent, source)) {
                        return;
                    }
                }
            }
            remove {
                FindStationSongCompletedEventHandler findStationSongCompletedEvent = this.findStationSongCompleted;
                while (true) {
                    FindStationSongCompletedEventHandler source = findStationSongCompletedEvent;
                    FindStationSongCompletedEventHandler reduced = (FindStationSongCompletedEventHandler) Delegate.Remove(source, value);
                    // A failed swap leaves the field unchanged. The reduced list built from the
                    // stale snapshot is discarded and rebuilt from the value the swap returned.
                    findStationSongCompletedEvent = Interlocked.CompareExchange<FindStationSongCompletedEventHandler>(ref this.findStationSongCompleted, reduced, source);
                    if (ReferenceEquals(findStationSongCompletedEvent, source)) {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Subscriber list for FindStationSongByIDCompleted, managed with the same lock-free add
        /// and remove as the song events above.
        /// </summary>
        public event FindStationSongByIDCompletedEventHandler FindStationSongByIDCompleted {
            add {
                FindStationSongByIDCompletedEventHandler findStationSongByIDCompletedEvent = this.findStationSongByIDCompleted;
                while (true) {
                    FindStationSongByIDCompletedEventHandler source = findStationSongByIDCompletedEvent;
                    // If value is itself a multicast delegate, Combine appends its whole
                    // invocation list: source [A] plus [B, C] becomes [A, B, C].
                    FindStationSongByIDCompletedEventHandler combined = (FindStationSongByIDCompletedEventHandler) Delegate.Combine(source, value);
                    findStationSongByIDCompletedEvent = Interlocked.CompareExchange<FindStationSongByIDCompletedEventHandler>(ref this.findStationSongByIDCompleted, combined, source);
                    if (ReferenceEquals(findStationSongByIDCompletedEvent, source)) {
                        return;
                    }
                }
            }
            remove {
                FindStationSongByIDCompletedEventHandler findStationSongByIDCompletedEvent = this.findStationSongByIDCompleted;
                while (true) {
                    FindStationSongByIDCompletedEventHandler source = findStationSongByIDCompletedEvent;
                    // Removing a multicast value succeeds only on a contiguous match: [A, B, C]
                    // minus [A, B] gives [C], while [A, C, B] minus [A, B] leaves the list
                    // unchanged.
                    FindStationSongByIDCompletedEventHandler reduced = (FindStationSongByIDCompletedEventHandler) Delegate.Remove(source, value);
                    findStationSongByIDCompletedEvent = Interlocked.CompareExchange<FindStationSongByIDCompletedEventHandler>(ref this.findStationSongByIDCompleted, reduced, source);
                    if (ReferenceEquals(findStationSongByIDCompletedEvent, source)) {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Subscriber list for FindStationSongByMediaIDCompleted. No lock object is taken, so an
        /// accessor never blocks; it only repeats its short compute-and-swap step when it loses a
        /// race.
        /// </summary>
        public event FindStationSongByMediaIDCompletedEventHandler FindStationSongByMediaIDCompleted {
            add {
                FindStationSongByMediaIDCompletedEventHandler findStationSongByMediaIDCompletedEvent = this.findStationSongByMediaIDCompleted;
                while (true) {
                    FindStationSongByMediaIDCompletedEventHandler source = findStationSongByMediaIDCompletedEvent;
                    FindStationSongByMediaIDCompletedEventHandler combined = (FindStationSongByMediaIDCompletedEventHandler) Delegate.Combine(source, value);
                    // Each failed attempt leaves behind the combined delegate it built, which is
                    // dropped. Only the delegate from the successful pass is ever visible in the
                    // field.
                    findStationSongByMediaIDCompletedEvent = Interlocked.CompareExchange<FindStationSongByMediaIDCompletedEventHandler>(ref this.findStationSongByMediaIDCompleted, combined, source);
                    if (ReferenceEquals(findStationSongByMediaIDCompletedEvent, source)) {
                        return;
                    }
                }
            }
            remove {
                FindStationSongByMediaIDCompletedEventHandler findStationSongByMediaIDCompletedEvent = this.findStationSongByMediaIDCompleted;
                while (true) {
                    FindStationSongByMediaIDCompletedEventHandler source = findStationSongByMediaIDCompletedEvent;
                    FindStationSongByMediaIDCompletedEventHandler reduced = (FindStationSongByMediaIDCompletedEventHandler) Delegate.Remove(source, value);
                    // The field only ever moves from one complete list to another, so a reader
                    // sees either the list before this removal or the list after it, never a
                    // half-edited one.
                    findStationSongByMediaIDCompletedEvent = Interlocked.CompareExchange<FindStationSongByMediaIDCompletedEventHandler>(ref this.findStationSongByMediaIDCompleted, reduced, source);
                    if (ReferenceEquals(findStationSongByMediaIDCompletedEvent, source)) {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Subscriber list for FindStationSongByReferenceCompleted. A handler added here is stored
        /// only in findStationSongByReferenceCompleted; the same method subscribed to another event
        /// must be removed from that event separately.
        /// </summary>
        public event FindStationSongByReferenceCompletedEventHandler FindStationSongByReferenceCompleted {
            add {
                FindStationSongByReferenceCompletedEventHandler findStationSongByReferenceCompletedEvent = this.findStationSongByReferenceCompleted;
                while (true) {
                    FindStationSongByReferenceCompletedEventHandler source = findStationSongByReferenceCompletedEvent;
                    FindStationSongByReferenceCompletedEventHandler combined = (FindStationSongByReferenceCompletedEventHandler) Delegate.Combine(source, value);
                    findStationSongByReferenceCompletedEvent = Interlocked.CompareExchange<FindStationSongByReferenceCompletedEventHandler>(ref this.findStationSongByReferenceCompleted, combined, source);
                    // On success the accessor returns at once, so the loop body runs again only
                    // after a failed swap.
                    if (ReferenceEquals(findStationSongByReferenceCompletedEvent, source)) {
                        return;
                    }
                }
            }
            remove {
                FindStationSongByReferenceCompletedEventHandler findStationSongByReferenceCompletedEvent = this.findStationSongByReferenceCompleted;
                while (true) {
                    FindStationSongByReferenceCompletedEventHandler source = findStationSongByReferenceCompletedEvent;
                    // Example: thread 1 removes A while thread 2 adds C to [A, B]. If thread 2
                    // swaps first to [A, B, C], thread 1's swap fails; it then rebuilds from [A,
                    // B, C] and installs [B, C].
                    FindStationSongByReferenceCompletedEventHandler reduced = (FindStationSongByReferenceCompletedEventHandler) Delegate.Remove(source, value);
                    findStationSongByReferenceCompletedEvent = Interlocked.CompareExchange<FindStationSongByReferenceCompletedEventHandler>(ref this.findStationSongByReferenceCompleted, reduced, source);
                    if (ReferenceEquals(findStationSongByReferenceCompletedEvent, source)) {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Subscriber list for FindLinkCompleted, the first of the link events. Its accessors use
        /// the same compare-and-swap scheme and differ from the song events only in field and
        /// handler type.
        /// </summary>
        public event FindLinkCompletedEventHandler FindLinkCompleted {
            add {
                FindLinkCompletedEventHandler findLinkCompletedEvent = this.findLinkCompleted;
                while (true) {
                    FindLinkCompletedEventHandler source = findLinkCompletedEvent;
                    // The cast cannot fail, because source and value share the handler type and
                    // Combine of two delegates of one type yields that type.
                    FindLinkCompletedEventHandler combined = (FindLinkCompletedEventHandler) Delegate.Combine(source, value);
                    findLinkCompletedEvent = Interlocked.CompareExchange<FindLinkCompletedEventHandler>(ref this.findLinkCompleted, combined, source);
                    if (ReferenceEquals(findLinkCompletedEvent, source)) {
                        return;
                    }
                }
            }
            remove {
                FindLinkCompletedEventHandler findLinkCompletedEvent = this.findLinkCompleted;
                while (true) {
                    FindLinkCompletedEventHandler source = findLinkCompletedEvent;
                    // The cast on Remove's result also works when the list empties, because
                    // casting null to the handler type yields null.
                    FindLinkCompletedEventHandler reduced = (FindLinkCompletedEventHandler) Delegate.Remove(source, value);
                    findLinkCompletedEvent = Interlocked.CompareExchange<FindLinkCompletedEventHandler>(ref this.findLinkCompleted, reduced, source);
                    if (ReferenceEquals(findLinkCompletedEvent, source)) {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Subscriber list for FindStationLinkCompleted. Subscribing and unsubscribing may overlap
        /// on different threads without either change being lost.
        /// </summary>
        public event FindStationLinkCompletedEventHandler FindStationLinkCompleted {
            add {
                FindStationLinkCompletedEventHandler findStationLinkCompletedEvent = this.findStationLinkCompleted;
                while (true) {
                    FindStationLinkCompletedEventHandler source = findStationLinkCompletedEvent;
                    FindStationLinkCompletedEventHandler combined = (FindStationLinkCompletedEventHandler) Delegate.Combine(source, value);
                    // The swap fails whenever the field no longer holds the exact object read as
                    // source, whichever other accessor replaced it.
                    findStationLinkCompletedEvent = Interlocked.CompareExchange<FindStationLinkCompletedEventHandler>(ref this.findStationLinkCompleted, combined, source);
                    if (ReferenceEquals(findStationLinkCompletedEvent, source)) {
                        return;
                    }
                }
            }
            remove {
                FindStationLinkCompletedEventHandler findStationLinkCompletedEvent = this.findStationLinkCompleted;
                while (true) {
                    FindStationLinkCompletedEventHandler source = findStationLinkCompletedEvent;
                    // Removing a handler that another thread removed first: the retry rebuilds
                    // from the list without it, Remove finds nothing, and the swap succeeds with
                    // the list left as that thread set it.
                    FindStationLinkCompletedEventHandler reduced = (FindStationLinkCompletedEventHandler) Delegate.Remove(source, value);
                    findStationLinkCompletedEvent = Interlocked.CompareExchange<FindStationLinkCompletedEventHandler>(ref this.findStationLinkCompleted, reduced, source);
                    if (ReferenceEquals(findStationLinkCompletedEvent, source)) {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Subscriber list for FindLinkByIDCompleted. Handlers are matched for removal by equality,
        /// so a subscriber need not keep the exact delegate object it passed to add.
        /// </summary>
        public event FindLinkByIDCompletedEventHandler FindLinkByIDCompleted {
            add {
                FindLinkByIDCompletedEventHandler findLinkByIDCompletedEvent = this.findLinkByIDCompleted;
                while (true) {
                    FindLinkByIDCompletedEventHandler source = findLinkByIDCompletedEvent;
                    // Example: field [A], value B. Combine gives a new [A, B]. If the field still
                    // holds [A], the swap installs [A, B] and returns [A], which is identical to
                    // source, and the accessor exits.
                    FindLinkByIDCompletedEventHandler combined = (FindLinkByIDCompletedEventHandler) Delegate.Combine(source, value);
                    findLinkByIDCompletedEvent = Interlocked.CompareExchange<FindLinkByIDCompletedEventHandler>(ref this.findLinkByIDCompleted, combined, source);
                    if (ReferenceEquals(findLinkByIDCompletedEvent, source)) {
                        return;
                    }
                }
            }
            remove {
                FindLinkByIDCompletedEventHandler findLinkByIDCompletedEvent = this.findLinkByIDCompleted;
                while (true) {
                    FindLinkByIDCompletedEventHandler source = findLinkByIDCompletedEvent;
                    // Example: field [A, B], value A. Remove gives a delegate holding only B, and
                    // the swap installs it if the field is still [A, B].
                    FindLinkByIDCompletedEventHandler reduced = (FindLinkByIDCompletedEventHandler) Delegate.Remove(source, value);
                    findLinkByIDCompletedEvent = Interlocked.CompareExchange<FindLinkByIDCompletedEventHandler>(ref this.findLinkByIDCompleted, reduced, source);
                    if (ReferenceEquals(findLinkByIDCompletedEvent, source)) {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Whenever its last handler is removed, the backing field becomes null, and the add
        /// accessor treats null as the empty list.
        /// </summary>
        public event FindStationLinkByIDCompletedEventHandler FindStationLinkByIDCompleted {
            add {
                FindStationLinkByIDCompletedEventHandler findStationLinkByIDCompletedEvent = this.findStationLinkByIDCompleted;
                while (true) {
                    FindStationLinkByIDCompletedEventHandler source = findStationLinkByIDCompletedEvent;
                    // Combine with both source and value null returns null, so adding a null
                    // handler to an empty event keeps the field null.
                    FindStationLinkByIDCompletedEventHandler combined = (FindStationLinkByIDCompletedEventHandler) Delegate.Combine(source, value);
                    findStationLinkByIDCompletedEvent = Interlocked.CompareExchange<FindStationLinkByIDCompletedEventHandler>(ref this.findStationLinkByIDCompleted, combined, source);
                    if (ReferenceEquals(findStationLinkByIDCompletedEvent, source)) {
                        return;
                    }
                }
            }
            remove {
                FindStationLinkByIDCompletedEventHandler findStationLinkByIDCompletedEvent = this.findStationLinkByIDCompleted;
                while (true) {
                    FindStationLinkByIDCompletedEventHandler source = findStationLinkByIDCompletedEvent;
                    // Only value's entries leave the list; all other handlers stay, in their
                    // original order.
                    FindStationLinkByIDCompletedEventHandler reduced = (FindStationLinkByIDCompletedEventHandler) Delegate.Remove(source, value);
                    findStationLinkByIDCompletedEvent = Interlocked.CompareExchange<FindStationLinkByIDCompletedEventHandler>(ref this.findStationLinkByIDCompleted, reduced, source);
                    if (ReferenceEquals(findStationLinkByIDCompletedEvent, source)) {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Subscriber list for FindLinkByMediaIDCompleted. As traced for the earlier events, its
        /// add and remove treat null and absent handlers as no-ops.
        /// </summary>
        public event FindLinkByMediaIDCompletedEventHandler FindLinkByMediaIDCompleted {
            add {
                FindLinkByMediaIDCompletedEventHandler findLinkByMediaIDCompletedEvent = this.findLinkByMediaIDCompleted;
                while (true) {
                    FindLinkByMediaIDCompletedEventHandler source = findLinkByMediaIDCompletedEvent;
                    FindLinkByMediaIDCompletedEventHandler combined = (FindLinkByMediaIDCompletedEventHandler) Delegate.Combine(source, value);
                    // After the first read the loop reads nothing directly from the field. Every
                    // later snapshot comes from CompareExchange, which reads the field atomically
                    // as part of the swap.
                    findLinkByMediaIDCompletedEvent = Interlocked.CompareExchange<FindLinkByMediaIDCompletedEventHandler>(ref this.findLinkByMediaIDCompleted, combined, source);
                    if (ReferenceEquals(findLinkByMediaIDCompletedEvent, source)) {
                        return;
                    }
                }
            }
            remove {
                FindLinkByMediaIDCompletedEventHandler findLinkByMediaIDCompletedEvent = this.findLinkByMediaIDCompleted;
                while (true) {
                    FindLinkByMediaIDCompletedEventHandler source = findLinkByMediaIDCompletedEvent;
                    FindLinkByMediaIDCompletedEventHandler reduced = (FindLinkByMediaIDCompletedEventHandler) Delegate.Remove(source, value);
                    // The losing side of a race rebuilds on the winner's list, so the final list
                    // reflects both operations, applied in the order their swaps succeeded.
                    findLinkByMediaIDCompletedEvent = Interlocked.CompareExchange<FindLinkByMediaIDCompletedEventHandler>(ref this.findLinkByMediaIDCompleted, reduced, source);
                    if (ReferenceEquals(findLinkByMediaIDCompletedEvent, source)) {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Subscriber list for FindLinksByRelatedSongAttributeCompleted. The local
        /// linksByRelatedSongAttributeCompletedEvent plays the same snapshot role as in the other
        /// accessors.
        /// </summary>
        public event FindLinksByRelatedSongAttributeCompletedEventHandler FindLinksByRelatedSongAttributeCompleted {
            add {
                FindLinksByRelatedSongAttributeCompletedEventHandler linksByRelatedSongAttributeCompletedEvent = this.findLinksByRelatedSongAttributeCompleted;
                while (true) {
                    FindLinksByRelatedSongAttributeCompletedEventHandler source = linksByRelatedSongAttributeCompletedEvent;
                    // Each successful add stores a new delegate whose invocation list is longer
                    // than source's by the number of entries in value.
                    FindLinksByRelatedSongAttributeCompletedEventHandler combined = (FindLinksByRelatedSongAttributeCompletedEventHandler) Delegate.Combine(source, value);
                    linksByRelatedSongAttributeCompletedEvent = Interlocked.CompareExchange<FindLinksByRelatedSongAttributeCompletedEventHandler>(ref this.findLinksByRelatedSongAttributeCompleted, combined, source);
                    if (ReferenceEquals(linksByRelatedSongAttributeCompletedEvent, source)) {
                        return;
                    }
                }
            }
            remove {
                FindLinksByRelatedSongAttributeCompletedEventHandler linksByRelatedSongAttributeCompletedEvent = this.findLinksByRelatedSongAttributeCompleted;
                while (true) {
                    FindLinksByRelatedSongAttributeCompletedEventHandler source = linksByRelatedSongAttributeCompletedEvent;
                    // A handler subscribed several times must be removed as many times as it was
                    // added before it is gone from this list.
                    FindLinksByRelatedSongAttributeCompletedEventHandler reduced = (FindLinksByRelatedSongAttributeCompletedEventHandler) Delegate.Remove(source, value);
                    linksByRelatedSongAttributeCompletedEvent = Interlocked.CompareExchange<FindLinksByRelatedSongAttributeCompletedEventHandler>(ref this.findLinksByRelatedSongAttributeCompleted, reduced, source);
                    if (ReferenceEquals(linksByRelatedSongAttributeCompletedEvent, source)) {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Subscriber list for FindStationLinkByMediaIDCompleted. Concurrent subscriptions to this
        /// event and to any other event in this class proceed independently, each swapping only its
        /// own field.
        /// </summary>
        public event FindStationLinkByMediaIDCompletedEventHandler FindStationLinkByMediaIDCompleted {
            add {
                FindStationLinkByMediaIDCompletedEventHandler findStationLinkByMediaIDCompletedEvent = this.findStationLinkByMediaIDCompleted;
                while (true) {
                    FindStationLinkByMediaIDCompletedEventHandler source = findStationLinkByMediaIDCompletedEvent;
                    FindStationLinkByMediaIDCompletedEventHandler combined = (FindStationLinkByMediaIDCompletedEventHandler) Delegate.Combine(source, value);
                    // The swap is atomic with respect to every other CompareExchange on the same
                    // field. That is what keeps two successful adds from both building on the same
                    // snapshot.
                    findStationLinkByMediaIDCompletedEvent = Interlocked.CompareExchange<FindStationLinkByMediaIDCompletedEventHandler>(ref this.findStationLinkByMediaIDCompleted, combined, source);
                    if (ReferenceEquals(findStationLinkByMediaIDCompletedEvent, source)) {
                        return;
                    }
                }
            }
            remove {
                FindStationLinkByMediaIDCompletedEventHandler findStationLinkByMediaIDCompletedEvent = this.findStationLinkByMediaIDCompleted;
                while (true) {
                    FindStationLinkByMediaIDCompletedEventHandler source = findStationLinkByMediaIDCompletedEvent;
                    FindStationLinkByMediaIDCompletedEventHandler reduced = (FindStationLinkByMediaIDCompletedEventHandler) Delegate.Remove(source, value);
                    // Once this swap succeeds the handler is gone from the stored list, though a
                    // caller that copied the field earlier still holds a list that contains it.
                    findStationLinkByMediaIDCompletedEvent = Interlocked.CompareExchange<FindStationLinkByMediaIDCompletedEventHandler>(ref this.findStationLinkByMediaIDCompleted, reduced, source);
                    if (ReferenceEquals(findStationLinkByMediaIDCompletedEvent, source)) {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Subscriber list for FindLinkByReferenceCompleted. An add followed by a remove of an
        /// equal handler returns the list to the entries it held before, though not necessarily to
        /// the same delegate object.
        /// </summary>
        public event FindLinkByReferenceCompletedEventHandler FindLinkByReferenceCompleted {
            add {
                FindLinkByReferenceCompletedEventHandler findLinkByReferenceCompletedEvent = this.findLinkByReferenceCompleted;
                while (true) {
                    FindLinkByReferenceCompletedEventHandler source = findLinkByReferenceCompletedEvent;
                    FindLinkByReferenceCompletedEventHandler combined = (FindLinkByReferenceCompletedEventHandler) Delegate.Combine(source, value);
                    // Each retry recomputes combined from the new snapshot, so value is appended
                    // exactly once however many passes the loop takes.
                    findLinkByReferenceCompletedEvent = Interlocked.CompareExchange<FindLinkByReferenceCompletedEventHandler>(ref this.findLinkByReferenceCompleted, combined, source);
                    if (ReferenceEquals(findLinkByReferenceCompletedEvent, source)) {
                        return;
                    }
                }
            }
            remove {
                FindLinkByReferenceCompletedEventHandler findLinkByReferenceCompletedEvent = this.findLinkByReferenceCompleted;
                while (true) {
                    FindLinkByReferenceCompletedEventHandler source = findLinkByReferenceCompletedEvent;
                    FindLinkByReferenceCompletedEventHandler reduced = (FindLinkByReferenceCompletedEventHandler) Delegate.Remove(source, value);
                    // A failed pass reassigns only the snapshot variable, so no partial removal
                    // ever reaches the field.
                    findLinkByReferenceCompletedEvent = Interlocked.CompareExchange<FindLinkByReferenceCompletedEventHandler>(ref this.findLinkByReferenceCompleted, reduced, source);
                    if (ReferenceEquals(findLinkByReferenceCompletedEvent, source)) {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Subscriber list for FindStationLinkByReferenceCompleted. It is kept in
        /// findStationLinkByReferenceCompleted, separate from the findLinkByReferenceCompleted list
        /// above.
        /// </summary>
        public event FindStationLinkByReferenceCompletedEventHandler FindStationLinkByReferenceCompleted {
            add {
                FindStationLinkByReferenceCompletedEventHandler findStationLinkByReferenceCompletedEvent = this.findStationLinkByReferenceCompleted;
                while (true) {
                    FindStationLinkByReferenceCompletedEventHandler source = findStationLinkByReferenceCompletedEvent;
                    // Example with handlers A, B and C added in turn: the field goes from null to
                    // A, then [A, B], then [A, B, C], each step a new delegate.
                    FindStationLinkByReferenceCompletedEventHandler combined = (FindStationLinkByReferenceCompletedEventHandler) Delegate.Combine(source, value);
                    findStationLinkByReferenceCompletedEvent = Interlocked.CompareExchange<FindStationLinkByReferenceCompletedEventHandler>(ref this.findStationLinkByReferenceCompleted, combined, source);
                    if (ReferenceEquals(findStationLinkByReferenceCompletedEvent, source)) {
                        return;
                    }
                }
            }
            remove {
                FindStationLinkByReferenceCompletedEventHandler findStationLinkByReferenceCompletedEvent = this.findStationLinkByReferenceCompleted;
                while (true) {
                    FindStationLinkByReferenceCompletedEventHandler source = findStationLinkByReferenceCompletedEvent;
                    // Removing B from [A, B, C] yields [A, C]; the remaining handlers keep their
                    // relative order.
                    FindStationLinkByReferenceCompletedEventHandler reduced = (FindStationLinkByReferenceCompletedEventHandler) Delegate.Remove(source, value);
                    findStationLinkByReferenceCompletedEvent = Interlocked.CompareExchange<FindStationLinkByReferenceCompletedEventHandler>(ref this.findStationLinkByReferenceCompleted, reduced, source);
                    if (ReferenceEquals(findStationLinkByReferenceCompletedEvent, source)) {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Subscriber list for FindStationBreakCompleted, the first of the station break events,
        /// kept in findStationBreakCompleted.
        /// </summary>
        public event FindStationBreakCompletedEventHandler FindStationBreakCompleted {
            add {
                FindStationBreakCompletedEventHandler findStationBreakCompletedEvent = this.findStationBreakCompleted;
                while (true) {
                    FindStationBreakCompletedEventHandler source = findStationBreakCompletedEvent;
                    FindStationBreakCompletedEventHandler combined = (FindStationBreakCompletedEventHandler) Delegate.Combine(source, value);
                    // The comparand is source, not a fresh read of the field, so the test checks
                    // against what this pass actually combined onto. Re-reading the field here
                    // would let another thread's change slip through unnoticed.
                    findStationBreakCompletedEvent = Interlocked.CompareExchange<FindStationBreakCompletedEventHandler>(ref this.findStationBreakCompleted, combined, source);
                    if (ReferenceEquals(findStationBreakCompletedEvent, source)) {
                        return;
                    }
                }
            }
            remove {
                FindStationBreakCompletedEventHandler findStationBreakCompletedEvent = this.findStationBreakCompleted;
                while (true) {
                    FindStationBreakCompletedEventHandler source = findStationBreakCompletedEvent;
                    FindStationBreakCompletedEventHandler reduced = (FindStationBreakCompletedEventHandler) Delegate.Remove(source, value);
                    // A remove repeats only while other threads keep changing this same field;
                    // with no other writers, the first pass succeeds.
                    findStationBreakCompletedEvent = Interlocked.CompareExchange<FindStationBreakCompletedEventHandler>(ref this.findStationBreakCompleted, reduced, source);
                    if (ReferenceEquals(findStationBreakCompletedEvent, source)) {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Subscriber list for FindStationBreakByIDCompleted. After each successful swap the field
        /// holds a complete delegate or null.
        /// </summary>
        public event FindStationBreakByIDCompletedEventHandler FindStationBreakByIDCompleted {
            add {
                FindStationBreakByIDCompletedEventHandler findStationBreakByIDCompletedEvent = this.findStationBreakByIDCompleted;
                while (true) {
                    FindStationBreakByIDCompletedEventHandler source = findStationBreakByIDCompletedEvent;
                    FindStationBreakByIDCompletedEventHandler combined = (FindStationBreakByIDCompletedEventHandler) Delegate.Combine(source, value);
                    // Because CompareExchange returns the previous value, one call both attempts
                    // the swap and learns the current list, so the next pass needs no separate
                    // read.
                    findStationBreakByIDCompletedEvent = Interlocked.CompareExchange<FindStationBreakByIDCompletedEventHandler>(ref this.findStationBreakByIDCompleted, combined, source);
                    if (ReferenceEquals(findStationBreakByIDCompletedEvent, source)) {
                        return;
                    }
                }
            }
            remove {
                FindStationBreakByIDCompletedEventHandler findStationBreakByIDCompletedEvent = this.findStationBreakByIDCompleted;
                while (true) {
                    FindStationBreakByIDCompletedEventHandler source = findStationBreakByIDCompletedEvent;
                    FindStationBreakByIDCompletedEventHandler reduced = (FindStationBreakByIDCompletedEventHandler) Delegate.Remove(source, value);
                    findStationBreakByIDCompletedEvent = Interlocked.CompareExchange<FindStationBreakByIDCompletedEventHandler>(ref this.findStationBreakByIDCompleted, reduced, source);
                    if (ReferenceEquals(findStationBreakByIDCompletedEvent, source)) {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Subscriber list for FindStationBreakByReferenceCompleted. Unsubscribing a handler that
        /// was never subscribed neither throws nor changes the field.
        /// </summary>
        public event FindStationBreakByReferenceCompletedEventHandler FindStationBreakByReferenceCompleted {
            add {
                FindStationBreakByReferenceCompletedEventHandler findStationBreakByReferenceCompletedEvent = this.findStationBreakByReferenceCompleted;
                while (true) {
                    FindStationBreakByReferenceCompletedEventHandler source = findStationBreakByReferenceCompletedEvent;
                    // value is whatever delegate the caller passed with +=. Nothing here validates
                    // or deduplicates it before appending.
                    FindStationBreakByReferenceCompletedEventHandler combined = (FindStationBreakByReferenceCompletedEventHandler) Delegate.Combine(source, value);
                    findStationBreakByReferenceCompletedEvent = Interlocked.CompareExchange<FindStationBreakByReferenceCompletedEventHandler>(ref this.findStationBreakByReferenceCompleted, combined, source);
                    if (ReferenceEquals(findStationBreakByReferenceCompletedEvent, source)) {
                        return;
                    }
                }
            }
            remove {
                FindStationBreakByReferenceCompletedEventHandler findStationBreakByReferenceCompletedEvent = this.findStationBreakByReferenceCompleted;
                while (true) {
                    FindStationBreakByReferenceCompletedEventHandler source = findStationBreakByReferenceCompletedEvent;
                    // Example: field null, value H. Remove(null, H) returns null, swapping null
                    // for null succeeds, and the event stays empty.
                    FindStationBreakByReferenceCompletedEventHandler reduced = (FindStationBreakByReferenceCompletedEventHandler) Delegate.Remove(source, value);
                    findStationBreakByReferenceCompletedEvent = Interlocked.CompareExchange<FindStationBreakByReferenceCompletedEventHandler>(ref this.findStationBreakByReferenceCompleted, reduced, source);
                    if (ReferenceEquals(findStationBreakByReferenceCompletedEvent, source)) {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Subscriber list for FindStationControlCompleted, the first of the station control
        /// events, stored in findStationControlCompleted.
        /// </summary>
        public event FindStationControlCompletedEventHandler FindStationControlCompleted {
            add {
                FindStationControlCompletedEventHandler findStationControlCompletedEvent = this.findStationControlCompleted;
                while (true) {
                    FindStationControlCompletedEventHandler source = findStationControlCompletedEvent;
                    FindStationControlCompletedEventHandler combined = (FindStationControlCompletedEventHandler) Delegate.Combine(source, value);
                    // A failure here means the field has moved on since source was read. The value
                    // returned is that newer list, and the next pass appends value to it instead.
                    findStationControlCompletedEvent = Interlocked.CompareExchange<FindStationControlCompletedEventHandler>(ref this.findStationControlCompleted, combined, source);
                    if (ReferenceEquals(findStationControlCompletedEvent, source)) {
                        return;
                    }
                }
            }
            remove {
                FindStationControlCompletedEventHandler findStationControlCompletedEvent = this.findStationControlCompleted;
                while (true) {
                    FindStationControlCompletedEventHandler source = findStationControlCompletedEvent;
                    FindStationControlCompletedEventHandler reduced = (FindStationControlCompletedEventHandler) Delegate.Remove(source, value);
                    findStationControlCompletedEvent = Interlocked.CompareExchange<FindStationControlCompletedEventHandler>(ref this.findStationControlCompleted, reduced, source);
                    if (ReferenceEquals(findStationControlCompletedEvent, source)) {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Subscriber list for FindStationControlByIDCompleted. Updates go through compare-and-swap
        /// on findStationControlByIDCompleted alone.
        /// </summary>
        public event FindStationControlByIDCompletedEventHandler FindStationControlByIDCompleted {
            add {
                FindStationControlByIDCompletedEventHandler findStationControlByIDCompletedEvent = this.findStationControlByIDCompleted;
                while (true) {
                    FindStationControlByIDCompletedEventHandler source = findStationControlByIDCompletedEvent;
                    FindStationControlByIDCompletedEventHandler combined = (FindStationControlByIDCompletedEventHandler) Delegate.Combine(source, value);
                    // With no contention this runs once: one read, one Combine and one successful
                    // swap.
                    findStationControlByIDCompletedEvent = Interlocked.CompareExchange<FindStationControlByIDCompletedEventHandler>(ref this.findStationControlByIDCompleted, combined, source);
                    if (ReferenceEquals(findStationControlByIDCompletedEvent, source)) {
                        return;
                    }
                }
            }
            remove {
                FindStationControlByIDCompletedEventHandler findStationControlByIDCompletedEvent = this.findStationControlByIDCompleted;
                while (true) {
                    FindStationControlByIDCompletedEventHandler source = findStationControlByIDCompletedEvent;
                    FindStationControlByIDCompletedEventHandler reduced = (FindStationControlByIDCompletedEventHandler) Delegate.Remove(source, value);
                    // Under contention each retry costs one Remove and one swap attempt, both
                    // short and free of blocking.
                    findStationControlByIDCompletedEvent = Interlocked.CompareExchange<FindStationControlByIDCompletedEventHandler>(ref this.findStationControlByIDCompleted, reduced, source);
                    if (ReferenceEquals(findStationControlByIDCompletedEvent, source)) {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Subscriber list for FindStationControlByReferenceCompleted. The same method subscribed
        /// on two different objects gives two distinct entries, since delegate equality includes
        /// the target.
        /// </summary>
        public event FindStationControlByReferenceCompletedEventHandler FindStationControlByReferenceCompleted {
            add {
                FindStationControlByReferenceCompletedEventHandler findStationControlByReferenceCompletedEvent = this.findStationControlByReferenceCompleted;
                while (true) {
                    FindStationControlByReferenceCompletedEventHandler source = findStationControlByReferenceCompletedEvent;
                    FindStationControlByReferenceCompletedEventHandler combined = (FindStationControlByReferenceCompletedEventHandler) Delegate.Combine(source, value);
                    findStationControlByReferenceCompletedEvent = Interlocked.CompareExchange<FindStationControlByReferenceCompletedEventHandler>(ref this.findStationControlByReferenceCompleted, combined, source);
                    if (ReferenceEquals(findStationControlByReferenceCompletedEvent, source)) {
                        return;
                    }
                }
            }
            remove {
                FindStationControlByReferenceCompletedEventHandler findStationControlByReferenceCompletedEvent = this.findStationControlByReferenceCompleted;
                while (true) {
                    FindStationControlByReferenceCompletedEventHandler source = findStationControlByReferenceCompletedEvent;
                    FindStationControlByReferenceCompletedEventHandler reduced = (FindStationControlByReferenceCompletedEventHandler) Delegate.Remove(source, value);
                    // Removing with a delegate for the same method but a different target object
                    // matches neither entry, so the list stays as it was.
                    findStationControlByReferenceCompletedEvent = Interlocked.CompareExchange<FindStationControlByReferenceCompletedEventHandler>(ref this.findStationControlByReferenceCompleted, reduced, source);
                    if (ReferenceEquals(findStationControlByReferenceCompletedEvent, source)) {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Subscriber list for CreateStationScheduleCompleted, the first of the scheduling events,
        /// stored in createStationScheduleCompleted.
        /// </summary>
        public event CreateStationScheduleCompletedEventHandler CreateStationScheduleCompleted {
            add {
                CreateStationScheduleCompletedEventHandler createStationScheduleCompletedEvent = this.createStationScheduleCompleted;
                while (true) {
                    CreateStationScheduleCompletedEventHandler source = createStationScheduleCompletedEvent;
                    CreateStationScheduleCompletedEventHandler combined = (CreateStationScheduleCompletedEventHandler) Delegate.Combine(source, value);
                    // The swap acts as a full memory barrier, so the delegate is completely built
                    // before its reference becomes visible in the field.
                    createStationScheduleCompletedEvent = Interlocked.CompareExchange<CreateStationScheduleCompletedEventHandler>(ref this.createStationScheduleCompleted, combined, source);
                    if (ReferenceEquals(createStationScheduleCompletedEvent, source)) {
                        return;
                    }
                }
            }
            remove {
                CreateStationScheduleCompletedEventHandler createStationScheduleCompletedEvent = this.createStationScheduleCompleted;
                while (true) {
                    CreateStationScheduleCompletedEventHandler source = createStationScheduleCompletedEvent;
                    CreateStationScheduleCompletedEventHandler reduced = (CreateStationScheduleCompletedEventHandler) Delegate.Remove(source, value);
                    // Because each pass rebuilds from the latest snapshot, handlers that other
                    // threads add during this removal stay in the list.
                    createStationScheduleCompletedEvent = Interlocked.CompareExchange<CreateStationScheduleCompletedEventHandler>(ref this.createStationScheduleCompleted, reduced, source);
                    if (ReferenceEquals(createStationScheduleCompletedEvent, source)) {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Subscriber list for UnscheduleStationCompleted, kept in unscheduleStationCompleted with
        /// the same add and remove behaviour as the scheduling event above.
        /// </summary>
        public event UnscheduleStationCompletedEventHandler UnscheduleStationCompleted {
            add {
                UnscheduleStationCompletedEventHandler unscheduleStationCompletedEvent = this.unscheduleStationCompleted;
                while (true) {
                    UnscheduleStationCompletedEventHandler source = unscheduleStationCompletedEvent;
                    UnscheduleStationCompletedEventHandler combined = (UnscheduleStationCompletedEventHandler) Delegate.Combine(source, value);
                    // Example: field [A, A], value A. Combine gives [A, A, A]; duplicates are
                    // never collapsed.
                    unscheduleStationCompletedEvent = Interlocked.CompareExchange<UnscheduleStationCompletedEventHandler>(ref this.unscheduleStationCompleted, combined, source);
                    if (ReferenceEquals(unscheduleStationCompletedEvent, source)) {
                        return;
                    }
                }
            }
            remove {
                UnscheduleStationCompletedEventHandler unscheduleStationCompletedEvent = this.unscheduleStationCompleted;
                while (true) {
                    UnscheduleStationCompletedEventHandler source = unscheduleStationCompletedEvent;
                    UnscheduleStationCompletedEventHandler reduced = (UnscheduleStationCompletedEventHandler) Delegate.Remove(source, value);
                    // Example: field [A, A, A], value A. Remove gives [A, A]; one call removes one
                    // occurrence only.
                    unscheduleStationCompletedEvent = Interlocked.CompareExchange<UnscheduleStationCompletedEventHandler>(ref this.unscheduleStationCompleted, reduced, source);
                    if (ReferenceEquals(unscheduleStationCompletedEvent, source)) {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Subscriber list for SetScheduleStatusCompleted, held in setScheduleStatusCompleted.
        /// </summary>
        public event SetScheduleStatusCompletedEventHandler SetScheduleStatusCompleted {
            add {
                SetScheduleStatusCompletedEventHandler setScheduleStatusCompletedEvent = this.setScheduleStatusCompleted;
                while (true) {
                    SetScheduleStatusCompletedEventHandler source = setScheduleStatusCompletedEvent;
                    SetScheduleStatusCompletedEventHandler combined = (SetScheduleStatusCompletedEventHandler) Delegate.Combine(source, value);
                    // When this swap fails, whatever the field holds becomes the next source. That
                    // includes null if another thread removed every handler, and Combine treats
                    // null as empty.
                    setScheduleStatusCompletedEvent = Interlocked.CompareExchange<SetScheduleStatusCompletedEventHandler>(ref this.setScheduleStatusCompleted, combined, source);
                    if (ReferenceEquals(setScheduleStatusCompletedEvent, source)) {
                        return;
                    }
                }
            }
            remove {
                SetScheduleStatusCompletedEventHandler setScheduleStatusCompletedEvent = this.setScheduleStatusCompleted;
                while (true) {
                    SetScheduleStatusCompletedEventHandler source = setScheduleStatusCompletedEvent;
                    SetScheduleStatusCompletedEventHandler reduced = (SetScheduleStatusCompletedEventHandler) Delegate.Remove(source, value);
                    // If another thread emptied the field meanwhile, the retry computes
                    // Remove(null, value), which is null, and the swap confirms the empty list.
                    setScheduleStatusCompletedEvent = Interlocked.CompareExchange<SetScheduleStatusCompletedEventHandler>(ref this.setScheduleStatusCompleted, reduced, source);
                    if (ReferenceEquals(setScheduleStatusCompletedEvent, source)) {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Subscriber list for HoldSongsCompleted, the first of the hold events, stored in
        /// holdSongsCompleted.
        /// </summary>
        public event HoldSongsCompletedEventHandler HoldSongsCompleted {
            add {
                HoldSongsCompletedEventHandler holdSongsCompletedEvent = this.holdSongsCompleted;
                while (true) {
                    HoldSongsCompletedEventHandler source = holdSongsCompletedEvent;
                    HoldSongsCompletedEventHandler combined = (HoldSongsCompletedEventHandler) Delegate.Combine(source, value);
                    // CompareExchange reads, compares and writes as one indivisible step, so no
                    // other accessor can slip a change in between the comparison and the store.
                    holdSongsCompletedEvent = Interlocked.CompareExchange<HoldSongsCompletedEventHandler>(ref this.holdSongsCompleted, combined, source);
                    if (ReferenceEquals(holdSongsCompletedEvent, source)) {
                        return;
                    }
                }
            }
            remove {
                HoldSongsCompletedEventHandler holdSongsCompletedEvent = this.holdSongsCompleted;
                while (true) {
                    HoldSongsCompletedEventHandler source = holdSongsCompletedEvent;
                    HoldSongsCompletedEventHandler reduced = (HoldSongsCompletedEventHandler) Delegate.Remove(source, value);
                    holdSongsCompletedEvent = Interlocked.CompareExchange<HoldSongsCompletedEventHandler>(ref this.holdSongsCompleted, reduced, source);
                    if (ReferenceEquals(holdSongsCompletedEvent, source)) {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Subscriber list for HoldStationLinksCompleted, stored in holdStationLinksCompleted.
        /// </summary>
        public event HoldStationLinksCompletedEventHandler HoldStationLinksCompleted {
            add {
                HoldStationLinksCompletedEventHandler holdStationLinksCompletedEvent = this.holdStationLinksCompleted;
                while (true) {
                    HoldStationLinksCompletedEventHandler source = holdStationLinksCompletedEvent;
                    HoldStationLinksCompletedEventHandler combined = (HoldStationLinksCompletedEventHandler) Delegate.Combine(source, value);
                    // Like every add accessor here, this one returns only after its handler is in
                    // the list the field refers to at the moment of the successful swap.
                    holdStationLinksCompletedEvent = Interlocked.CompareExchange<HoldStationLinksCompletedEventHandler>(ref this.holdStationLinksCompleted, combined, source);
                    if (ReferenceEquals(holdStationLinksCompletedEvent, source)) {
                        return;
                    }
                }
            }
            remove {
                HoldStationLinksCompletedEventHandler holdStationLinksCompletedEvent = this.holdStationLinksCompleted;
                while (true) {
                    HoldStationLinksCompletedEventHandler source = holdStationLinksCompletedEvent;
                    HoldStationLinksCompletedEventHandler reduced = (HoldStationLinksCompletedEventHandler) Delegate.Remove(source, value);
                    // Like every remove accessor here, this one returns only after a swap has
                    // stored a list built from the current one, with one occurrence of value
                    // removed if any was present.
                    holdStationLinksCompletedEvent = Interlocked.CompareExchange<HoldStationLinksCompletedEventHandler>(ref this.holdStationLinksCompleted, reduced, source);
                    if (ReferenceEquals(holdStationLinksCompletedEvent, source)) {
                        return;
                    }
                }
            }
        }
    }
}
